/*
 * Chase state for a Tentacle: each update it walks toward the player along its platform, then
 * hands over to shooting, wandering or standing.
 */
using UnityEngine;

public class MoveToPlayer : BaseState
{
    Player m_player;

    public MoveToPlayer()
    {
    }

    public override void Enter(AliveObject obj)
    {
        m_player = GameObject.Find("player").GetComponent<Player>();
    }

    public override void Update(AliveObject obj)
    {
        // Without a platform there are no borders to check, so the enemy stands.
        if (obj.platform == null)
        {
            obj.ChangeState(new Stand());
            return;
        }
        float dirrection = (m_player.transform.position.x - obj.transform.position.x);

        // This cast throws for any AliveObject that is not a Tentacle.
        Tentacle enemy = (Tentacle)obj;
        if (enemy.m_seePlayer == false)
        {
            enemy.ChangeState(new Wander());
            return;
        }

        var borders = obj.platform.GetBorders();
        float distToBorder = 0.0f;
        // The border ahead is chosen by the player's side: borders[1] when the player is to the
        // right, and borders[0] otherwise, including a distance of zero.
        if (dirrection > 0.0f)
        {
            distToBorder = borders[1].position.x - obj.transform.position.x;
        }
        else
        {
            distToBorder = borders[0].position.x - obj.transform.position.x;
        }

        obj.MoveFromAim(dirrection);

        // Range is checked before the border, so an enemy at the platform edge still shoots a
        // nearby player.
        if (Mathf.Abs(dirrection) < enemy.m_playerShotRange)
        {
            obj.ChangeState(new ShotPlayer());
            return;
        }

        //проверка на то, достигли ли мы границ платформы, чтобы остановиться
        if (Mathf.Abs(distToBorder) < 0.3f)
        {
            obj.ChangeState(new Stand());
            return;
        }
    }

    public override void Exit(AliveObject obj)
    {
    }

    /// <summary>
    /// Tentacle.ProceedHit compares against this to avoid restarting this state.
    /// </summary>
    public override int type
    {
        get
        {
            return STATE_MOVE_TO_PLAYER;
        }
    }
}
