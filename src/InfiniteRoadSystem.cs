/*
 * Loads the difficulty table into CommonData once, then derives the number of roads passed and the
 * difficulty level from GameManager's distance every frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无限路段：当前路段的种类、跑过的路段数和难度等级
/// </summary>
public class InfiniteRoadSystem : MonoBehaviour
{
    public static InfiniteRoadSystem instance;

    public int roadType;                    //当前路段的种类
    public int DifficultyLevel = 1;         //难度等级
    public float roadLength = 100;          //每段路的长度
    public float levelDistance = 1000;      //每升一级难度的距离

    void Awake()
    {
        instance = this;
        // An empty or unreadable file makes Json.Deserialize return null, which is passed on as a
        // null list.
        if (CommonData.m_DifficultyLevelList == null)
            CommonData.m_DifficultyLevelList = new LGDifficultyLevelList(Json.Deserialize(TxtHelper.ReadTxtFileToString("TxtFiles/DifficultyLevelConfig")) as List<object>);
    }

    void Update()
    {
        CommonData.m_roadPassCount = (int)(GameManager.instance.distance / roadLength);
        // Example: 2500 m gives level 3 with levelDistance 1000, and 25 roads passed with
        // roadLength 100.
        DifficultyLevel = 1 + (int)(GameManager.instance.distance / levelDistance);
    }
}
