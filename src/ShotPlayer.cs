/*
 * Attack state for a Tentacle: it stands still and fires its attack animation at a fixed interval,
 * as long as the player stays seen, in range and in front.
 */
using UnityEngine;

public class ShotPlayer : BaseState
{
    Player m_player;
    float m_time;

    public ShotPlayer()
    {
    }

    public override void Enter(AliveObject obj)
    {
        obj.MoveFromAim(0.0f);
        obj.StopMove();
        m_player = GameObject.Find("player").GetComponent<Player>();
        // The timer starts at zero, so the first attack comes only after m_attackWaitTime, which
        // is 2 seconds by default.
        m_time = 0.0f;
    }

    public override void Update(AliveObject obj)
    {


        float dirrection = (m_player.transform.position.x - obj.transform.position.x);

        Tentacle enemy = (Tentacle)obj;
        if (enemy.m_seePlayer == false)
        {
            enemy.ChangeState(new Wander());
            return;
        }
    
        // Mathf.Sign returns 1 for zero, so a player at the same x counts as being to the right. A
        // player behind makes the enemy turn to face them before chasing.
        bool isNotHavingFrontPlayer =  Mathf.Sign(dirrection) != enemy.realLookDirrection;
        if (Mathf.Abs(dirrection) > enemy.m_playerShotRange || isNotHavingFrontPlayer)
        {
            if (isNotHavingFrontPlayer)
            {
                enemy.SetLookDir(Mathf.Sign(dirrection));
            }
            obj.ChangeState(new MoveToPlayer());
            return;
        }

        m_time += Time.deltaTime;
        if (m_time > enemy.m_attackWaitTime)
        {
            m_time = 0.0f;
            enemy.AttackAnim();
        }

    }

    public override void Exit(AliveObject obj)
    {

    }

    public override int type
    {
        get
        {
            // Tentacle.ProceedHit treats this as the attack state.
            return STATE_SHOT_PLAYER;
        }
    }
}
