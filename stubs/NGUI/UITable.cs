// Stand-in for NGUI's UITable (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// A table lays children out by their drawn size. Nothing is drawn here, so the game only turns
/// it on or off (AnnouncementManage keeps it off and places the rows itself).
/// </summary>
public class UITable : MonoBehaviour
{
}
