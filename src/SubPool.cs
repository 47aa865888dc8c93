/*
 * Keeps every copy it makes of each prefab, keyed by the prefab reference. It hands out an
 * inactive copy before making a new one, so a copy becomes reusable as soon as it is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 缓冲池：Spawn 给出预制体的一个激活副本，优先复用之前生成且已隐藏的副本
/// </summary>
public class SubPool : MonoBehaviour
{
    public static SubPool Instance;
    private Dictionary<GameObject, List<GameObject>> m_Pool = new Dictionary<GameObject, List<GameObject>>();

    void Awake()
    {
        Instance = this;
    }

    public GameObject Spawn(GameObject prefab, Vector3 position)
    {
        if (!m_Pool.ContainsKey(prefab))
        {
            m_Pool.Add(prefab, new List<GameObject>());
        }
        List<GameObject> list = m_Pool[prefab];
        // Copies destroyed elsewhere compare equal to null and are dropped before the search.
        list.RemoveAll(g => g == null);
        GameObject go = list.Find(g => !g.activeSelf);
        if (go == null)
        {
            go = Instantiate(prefab);
            list.Add(go);
        }
        go.transform.position = position;
        go.SetActive(true);
        return go;
    }
}
