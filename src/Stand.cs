/*
 * Idle state: on entry the object stops, and after a random 3 to 5 seconds it switches to Wander.
 */
using UnityEngine;

public class Stand : BaseState
{
    float m_standTime;

    public Stand()
    {
    }

    public override void Enter(AliveObject obj)
    {
        obj.StopMove();
        obj.MoveFromAim(0.0f);
        m_standTime = Random.Range(3.0f, 5.0f);
    }

    public override void Update(AliveObject obj)
    {
        // Counts down by frame time. The switch happens on the first frame the time drops below
        // zero.
        m_standTime -= Time.deltaTime;
        if (m_standTime < 0.0f)
        {
            obj.ChangeState(new Wander());
        }
    }

    public override void Exit(AliveObject obj)
    {
    }

    public override int type
    {
        get
        {
            return STATE_STAND;
        }
    }
}
