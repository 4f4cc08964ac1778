/*
 * Spawns drops by type from a list of prefabs set in the inspector, and exposes itself through a
 * static instance that is set in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropManager : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> m_drops = new List<GameObject>();

    private static DropManager m_instance = null;

    void Start()
    {
        m_instance = this;
    }

    void Update()
    {

    }

    public GameObject GetDrop(DropType type)
    {
        // Clones the first prefab in the list whose Drop component has the requested type.
        return Instantiate(m_drops.Find(x => x.GetComponent<Drop>() != null && x.GetComponent<Drop>().type == type));
    }

    public static DropManager instance
    {
        get { return m_instance; }
    }

}
