using PathologicalGames;
using UnityEngine;

/// <summary>
/// The objects the game's scenes hold in the Unity project: the host makes them.
/// </summary>
public static class Scenes
{
    static GameObject s_kept;

    public static void Register()
    {
        EngineHost.Scenes["UIScene"] = BuildUIScene;
        EngineHost.Scenes["RunScene"] = BuildRunScene;
    }

    /// <summary>UIScene: the asset bundle manager and the UI root with UIController.</summary>
    public static void BuildUIScene()
    {
        if (s_kept == null)
        {
            // kept across scene loads
            s_kept = new GameObject("GameAssetManager");
            Object.DontDestroyOnLoad(s_kept);
            s_kept.AddComponent<GameAssetManager>();
        }
        new GameObject("UI Root").AddComponent<UIController>();
    }

    /// <summary>RunScene: the item pools, the player, the camera, the run's controllers, the HUD and the skill bars.</summary>
    public static void BuildRunScene()
    {
        new GameObject("Items").AddComponent<SpawnPool>();
        new GameObject("SpecialItems").AddComponent<SpawnPool>();
        Object.Instantiate(Resources.Load("Prefabs/RunScene/Player"));
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollowScript>();
        GameObject run = new GameObject("GameManager");
        run.AddComponent<GameManager>();
        run.AddComponent<InfiniteRoadSystem>();
        run.AddComponent<ItemCreateController>();
        run.AddComponent<SpecialCharacterController>();
        Object.Instantiate(Resources.Load("RunScene/PlayGameUI"));
        Object.Instantiate(Resources.Load("RunScene/SkillBars"));
    }
}
