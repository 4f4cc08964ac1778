/*
 * Chase state for a Claw. Each Update it drops to Stand when not on a platform, and to Wander when
 * the player is on another platform or unseen. It then moves toward the player's x and hands over
 * to ClawAttackPlayer once within m_playerShotRange, or to Stand within 0.3 of the platform border
 * it is heading toward.
 */
using UnityEngine;

public class ClawMoveToPlayer : BaseState {

    private Player m_player;

    public override void Enter(AliveObject obj)
    {
        m_player = GameObject.Find("player").GetComponent<Player>();
    }

    public override void Update(AliveObject obj)
    {


        if (obj.platform == null)
        {
            obj.ChangeState(new Stand());
            return;
        }


        if (m_player.platform != obj.platform)
        {
            obj.ChangeState(new Wander());
            return ;
        }



        var needMove = m_player.transform.position.x - obj.transform.position.x;
        var myClaw = (Claw)obj;

        if(!myClaw.m_seePlayer)
        {
            myClaw.ChangeState(new Wander());
            return;
        }

        // GetBorders returns the left_border child first and the right_border child second, so the
        // border on the player's side is the one measured.
        var borders = obj.platform.GetBorders();
        float distToBorder = 0f;
        if (needMove > 0)
        {
            distToBorder = borders[1].position.x - obj.transform.position.x;
        }
        else
        {
            distToBorder = borders[0].position.x - obj.transform.position.x;
        }


        obj.MoveFromAim(needMove);
     

        if (Mathf.Abs(needMove) < myClaw.m_playerShotRange)
        {
            obj.ChangeState(new ClawAttackPlayer());
            return;
        }


        if(Mathf.Abs(distToBorder) < 0.3f)
        {
            obj.ChangeState(new Stand());
            return ;
        }
    }

    public override void Exit(AliveObject obj)
    {
    }

    public override int type
    {
        get
        {
            return STATE_MOVE_TO_PLAYER;
        }
    }
}
