// Stand-in for NGUI's UIPlayAnimation (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// Plays an animation on a click in NGUI. The game only looks the component up.
/// </summary>
public class UIPlayAnimation : MonoBehaviour
{
}
