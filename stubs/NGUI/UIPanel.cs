// Stand-in for NGUI's UIPanel (NGUI itself is not here).
using UnityEngine;

/// <summary>
/// A panel draws its widgets in order of depth; here it only keeps the depth.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public int depth;
}
