/*
 * Base for UI scripts: on Awake it gathers every descendant GameObject, then calls LGAwake so
 * subclasses can look children up by name through Bind.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 所有界面脚本的基类：Awake时收集所有子物体，再调用LGAwake绑定Prefab
/// </summary>
public class LGBaseMonoBehaviour : MonoBehaviour
{
    protected List<GameObject> m_list = new List<GameObject>();     //所有子物体，按层级顺序

    protected void Awake()
    {
        m_list.Clear();
        // Passing true includes inactive children. The root is skipped, so Bind never returns this
        // object. Children created after Awake are not in m_list.
        foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
        {
            if (t != transform)
                m_list.Add(t.gameObject);
        }
        LGAwake();
    }

    /// <summary>
    /// 在Start前执行，用于绑定Prefab
    /// </summary>
    protected virtual void LGAwake()
    {
    }

    /// <summary>
    /// 在子物体中按名字查找，找不到时保持为null
    /// </summary>
    protected void Bind(ref GameObject go, string name)
    {
        // When names repeat, the first match in hierarchy order wins, so call this from LGAwake or
        // later, once m_list is filled.
        go = m_list.Find(delegate(GameObject item) { return item.name == name; });
    }
}
