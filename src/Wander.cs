/*
 * Wander state: for a random 3 to 5 seconds the object walks toward random platform points,
 * choosing a new one when it arrives or gets stuck, then returns to Stand.
 */
using UnityEngine;

public class Wander : BaseState
{
    float m_wanderTime;
    Vector2 m_wanderPos;
    Vector2 m_prevPos;


    float m_stuckTime;

    public Wander()
    {
    }

    public override void Enter(AliveObject obj)
    {
        m_wanderTime = Random.Range(3.0f, 5.0f);
        NextWanderPos(obj);
    }

    public override void Update(AliveObject obj)
	{
        m_wanderTime -= Time.deltaTime;
        if (m_wanderTime < 0.0f)
        {
            obj.ChangeState(new Stand());
            return;
        }

        float dirr = m_wanderPos.x - obj.transform.position.x;

        obj.MoveFromAim(dirr);
        Debug.DrawLine(m_wanderPos, m_wanderPos + new Vector2(0.0f, 1.0f), Color.yellow);

        // The object counts as stuck after moving under 0.001 units in x per frame for over 0.3
        // seconds. m_prevPos starts at the origin, so the first frame compares with x 0.
        float posDiff = Mathf.Abs(obj.transform.position.x - m_prevPos.x);
        if (posDiff < 0.001f)
        {
            m_stuckTime += Time.deltaTime;
        }
        else
        {
            m_stuckTime = 0.0f;
        }

        if (m_stuckTime > 0.3f)
        {
            m_stuckTime = 0.0f;
            NextWanderPos(obj);
        }

        // Being within 0.1 units of the target x counts as arriving.
        if (Mathf.Abs(dirr) < 0.1f)
        {
            NextWanderPos(obj);
        }

        m_prevPos = obj.transform.position;
    }

    public override void Exit(AliveObject obj)
    {
    }

    public void NextWanderPos(AliveObject obj)
    {
        m_wanderPos = obj.GetRandomPlatformPoint();
    }



    public override int type
    {
        get
        {
            return STATE_WANDER;
        }
    }
}
