/*
 * Tags a pickup with a DropType and a feeding flag; the Dog consumes drops on contact only while
 * that flag is set.
 */
using UnityEngine;

public class Drop : MonoBehaviour
{
    [SerializeField]
    private DropType m_dropType;

    private bool m_isFeedingInProgress = false;

    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }

    public DropType type
    {
        get { return m_dropType; }
    }

    public bool isFeedingInProgress
    {
        get { return m_isFeedingInProgress; }
        set { m_isFeedingInProgress = value; }
    }
}
