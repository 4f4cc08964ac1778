/*
 * Enemy actor. It uses slower movement, registers with the level, and every 0.1 s casts rays right
 * and then left at the player layer. When a hit point lies between its platform's borders, it
 * switches to the ClawMoveToPlayer state unless it is attacking or dead. Only melee damage lowers
 * its health, and its health bar is refreshed on every hit. It drops 1 to 5 bananas when it dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class Claw : AliveObject
{
    public float m_playerDetectionRange = 4f;
    public float m_playerShotRange = 0.5f;
    float m_thinkTime = 0;
    float m_maxThinkTime = 0.1f;

    public bool m_seePlayer;

    public float m_attackWaitTime = 2f;

    protected override void Start()
    {
        // These are set before base.Start and override the inspector values.
        m_moveForce = 15f;
        m_maxSpeed = 0.5f;

        base.Start();
        m_state = new Stand();

		m_healthBar = transform.Find("healthbar").GetComponent<Healthbar>();
        GameObject.Find("_LEVEL").GetComponent<Level>().AddEnemy(this);

        m_tracePos = transform.Find("art/trace_pos");
    }

    void OnDestroy() {
        Destroy(m_healthBar.gameObject);
    }

    Healthbar m_healthBar;

    Transform m_tracePos;

    public override void Update () {
        base.Update();

        m_thinkTime += Time.deltaTime;
        // The scan runs once per 0.1 s, not every frame, and m_seePlayer holds its result until
        // the next scan.
        if (m_thinkTime > m_maxThinkTime)
        {
            m_thinkTime = 0;

            m_seePlayer = false;

            if (m_platform)
            {
                int layerMask = LayerMask.GetMask("player");
                RaycastHit2D hit = Physics2D.Raycast(m_tracePos.position, new Vector2(1, 0), m_playerDetectionRange, layerMask);
                // The left ray is cast only if the right ray did not change state.
                if (!ProceedHit(hit, m_playerDetectionRange))
                {
                    RaycastHit2D hit2 = Physics2D.Raycast(m_tracePos.position, new Vector2(-1, 0), m_playerDetectionRange, layerMask);
                    ProceedHit(hit2, -m_playerDetectionRange);
                }
            }
        }
    }

    public override void TakeDamage(int val, DamageType type, Vector3 pos)
    {
        m_color = new Color(1, 1, 1, 1);
        // Ranged hits only flash the tint and do not lower health.
        if (type == DamageType.MELEE)
            base.TakeDamage(val, type, pos);
        m_healthBar.UpdateStat(m_health, m_maxHealth);
    }

    private bool ProceedHit(RaycastHit2D hit, float dir)
    {
        List<Transform> borders = m_platform.GetBorders();

        if (hit.collider != null)
        {
            Debug.DrawLine(m_tracePos.position, hit.point, Color.yellow);

            if (HandyFunctions.PointInsidePlatform(borders[0].position, borders[1].position, hit.point))
            {
                m_seePlayer = true;
				// If the actor is already attacking or dead, the player counts as seen but false
				// is returned, so the left ray is still cast.
				if (m_state.type != StateType.ATTACK && m_state.type != StateType.DIED) {
					ChangeState (new ClawMoveToPlayer ());
                    return true;
                }
            }
        }
        else
        {
			// dir only sets the debug ray's length and direction.
			Debug.DrawRay(m_tracePos.position, new Vector3(dir, 0, 0), Color.red);
        }
        return false;
    }

	public void AttackAnim() {
		m_anim.SetInteger ("state_id", 2);
	}

    protected override void OnAttackEnd()
    {
        m_anim.SetInteger("state_id", 0);
    }

    public override void StopMove() {
        // The check runs before base.StopMove sets m_stoped, so the animator is reset only once
        // per stop.
        if (m_stoped == false)
            m_anim.SetInteger("state_id", 0);
        base.StopMove();
    }

    protected override void Move(float dir)
    {
        base.Move(dir);

        m_anim.SetInteger("state_id", 1);
    }

    protected override void Die() {
        base.Die();

        // The integer Random.Range excludes its upper bound, so 1 to 5 drops, each offset up to
        // 0.5 units on x and y.
        int count = Random.Range(1, 6);
        for (int i=0;i<count;i++) {
            GameObject banana = DropManager.instance.GetDrop(DropType.BANANA);
            banana.transform.position = transform.position + new Vector3(Random.Range(-0.5f, 0.5f),Random.Range(-0.5f, 0.5f),0);
        }
    }
}
