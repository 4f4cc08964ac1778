/*
 * Attack state for a Claw enemy. Each frame it falls back to Wander when the player is on another
 * platform or unseen, and switches to ClawMoveToPlayer when the player is out of m_playerShotRange
 * or behind it. Otherwise it plays an attack animation every m_attackWaitTime seconds.
 */
using UnityEngine;

public class ClawAttackPlayer : BaseState
{

    private float m_time = 0f;
    private Player m_player;


    public override void Enter(AliveObject obj)
    {
        obj.MoveFromAim(0f);
        obj.StopMove();
        m_player = GameObject.Find("player").GetComponent<Player>();


        // Starting at 999 makes the first in-range Update attack at once whenever m_attackWaitTime
        // is below 999.
        m_time = 999f;
    }

    public override void Update(AliveObject obj)
    {


        if (m_player.platform != obj.platform)
        {
            obj.ChangeState(new Wander());
            return;
        }

        var needMove = m_player.transform.position.x - obj.transform.position.x;
        var myClaw = (Claw)obj;

        if (!myClaw.m_seePlayer)
        {
            myClaw.ChangeState(new Wander());
            return;
        }

        // True when the sign of the horizontal offset differs from the facing; e.g. a player 2
        // units to the left gives sign -1.
        bool needLook = !(Mathf.Sign(needMove) == myClaw.realLookDirrection);

        if ((Mathf.Abs(needMove) > myClaw.m_playerShotRange) || needLook)
        {
            if (needLook)
            {
                myClaw.SetLookDir(Mathf.Sign(needMove));
            }

            obj.ChangeState(new ClawMoveToPlayer());
            return;
        }


        m_time += Time.deltaTime;

        if (m_time > myClaw.m_attackWaitTime)
        {
            m_time = 0f;

            myClaw.AttackAnim();
        }



    }

    public override void Exit(AliveObject obj)
    {

    }

    public override int type
    {
        get
        {
            return STATE_SHOT_PLAYER;
        }
    }
}
