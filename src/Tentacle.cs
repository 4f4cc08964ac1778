/*
 * An AliveObject enemy. Start tunes movement, sets the Stand state, registers with the level and
 * caches the health bar, ray origin and shot sound. About every 0.1 seconds, Update casts rays
 * right and then left to look for the player. ProceedHit sets m_seePlayer and starts a chase, and
 * the state classes read that flag and the range fields. The animator's state_id is set to 0, 1 or
 * 2 for idle, moving and attacking.
 */
using UnityEngine;

public class Tentacle : AliveObject
{
    float m_thinkTime;
    float m_maxThinkTime = 0.1f;
    public float m_playerDetectionRange = 4.0f;
    public float m_playerShotRange = 3.0f;
    public float m_attackWaitTime = 2.0f;
    public bool m_seePlayer;

    Healthbar m_healthBar;
    Transform m_tracePos;



    GameObject m_shotFX;
    protected override void Start()
    {
        // Assigned before calling base.Start, so they are in place when it runs.
        m_moveForce = 10.0f;
        m_maxSpeed = 0.5f;
        base.Start();

        // Assigned directly, so this line does not run Stand.Enter.
        m_state = new Stand();
        m_healthBar = transform.Find("healthbar").GetComponent<Healthbar>();

        GameObject.Find("_LEVEL").GetComponent<Level>().AddEnemy(this);

        m_tracePos = transform.Find("art/trace_pos");

        m_shotFX = transform.Find("laser_sound").gameObject;

    }

    public override void Update()
    {
        base.Update();

        m_thinkTime += Time.deltaTime;
        if (m_thinkTime > m_maxThinkTime)
        {
            m_thinkTime = 0.0f;
            // Reset on each think tick, so the flag is true only if a ray hit on the latest tick;
            // off a platform it stays false.
            m_seePlayer = false;
            if (m_platform)
            {
                int onlyPlayerRay = LayerMask.GetMask("player");
                RaycastHit2D hitFwd = Physics2D.Raycast(m_tracePos.position, new Vector2(1.0f, 0.0f), m_playerDetectionRange, onlyPlayerRay);
                // The backward ray is cast only when the forward one did not start a chase, which
                // includes a forward hit while already chasing.
                bool isPlayerReached = ProceedHit(hitFwd, m_playerDetectionRange);

                if (!isPlayerReached)
                {
                    RaycastHit2D hitBackward = Physics2D.Raycast(m_tracePos.position, new Vector2(-1.0f, 0.0f), m_playerDetectionRange, onlyPlayerRay);
                    ProceedHit(hitBackward, -m_playerDetectionRange);
                }
            }
        }
    }

    public override void RangedAttackNow()
    {
        base.RangedAttackNow();
        HandyFunctions.CreateSound(m_shotFX);
    }

    public override void TakeDamage(int val, DamageType type, Vector3 pos)
    {
        base.TakeDamage(val, type, pos);

        m_healthBar.UpdateStat(m_health, m_maxHealth);
    }

    bool ProceedHit(RaycastHit2D hit, float dir)
    {
        var borders = m_platform.GetBorders();

        // Returns true only when it switches to MoveToPlayer. A hit during a chase or an attack
        // only sets the flag.
        if (hit.collider != null)
        {
            m_seePlayer = true;
            // Does not restart chasing while already moving to the player or shooting.
            if (m_state.type != BaseState.STATE_MOVE_TO_PLAYER && m_state.type != BaseState.STATE_SHOT_PLAYER /*атака*/)
            {
                ChangeState(new MoveToPlayer());
                return true;
            }
        }
        else
        {
        }
        return false;
    }

    public void AttackAnim()
    {
        m_anim.SetInteger("state_id", 2);
    }

    protected override void OnAttackEnd()
    {
        m_anim.SetInteger("state_id", 0);
    }


    public override void StopMove()
    {
        if (!m_stoped)
        {
            m_anim.SetInteger("state_id", 0);
        }
        base.StopMove();

    }

    protected override void Move(float dir)
    {
        base.Move(dir);

        m_anim.SetInteger("state_id", 1);

    }

    protected override void Die()
    {
        base.Die();
        // Integer Random.Range excludes its maximum, so 1 to 5 sushi drop, each within half a unit
        // of the body.
        var sushiCount = Random.Range(1, 6);
        for (int i = 0; i < sushiCount; ++i)
        {
            GameObject sushi = DropManager.instance.GetDrop(DropType.SUSHI);
            sushi.transform.position = transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0.0f);
        }
    }
}
