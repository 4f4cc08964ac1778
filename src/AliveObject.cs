/*
 * Base actor for the player and enemies. It is a physics body and a hinged "wheel" child that are
 * pushed together, with grounding tracked by a platform contact counter. It also holds health with
 * damage and heal events, a fading tint flash, melee sensor toggling and bullet firing. Each frame
 * Update fades the tint, freezes non-player actors that are far away, runs the current state,
 * turns the art toward the look direction and turns the move-left/right flags into Move or
 * StopMove calls. Start must run first, because it looks up the child transforms and the scene's
 * level, camera and player objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class AliveObject : MonoBehaviour {
    public GameObject m_bulletPrefab;
    /// <summary>
    /// Raised by the onPlatform setter: onLand when it becomes true, onJump when it becomes false.
    /// </summary>
    public event OnJump onJump;
    public event OnLand onLand;
    public delegate void OnJump();
    public delegate void OnLand();

    public delegate void OnDamageTaken(int val);
    public delegate void OnHealed(int val);

    /// <summary>
    /// OnDamageTakenEvent gets the raw damage. OnHealedEvent gets only the amount actually restored
    /// after capping at m_maxHealth.
    /// </summary>
    public event OnDamageTaken OnDamageTakenEvent;
    public event OnHealed OnHealedEvent;

    public const int MELEE_ATTACK = 1;
    public    float m_moveForce = 40;
    protected float m_jumpForce = 600;
    public float m_maxSpeed = 0.2f;
    /// <summary>
    /// Tint sent to the art material. It is set to white on damage or heal, and Update fades it
    /// back toward 0.5 gray.
    /// </summary>
    protected Color m_color = new Color(0.89f, 0.89f, 0.89f, 1f);
    protected Rigidbody2D m_body;
    private Rigidbody2D m_wheel;
    private HingeJoint2D m_joint;
    /// <summary>
    /// Always -1 or 1 when set by Move. Update uses it for the art's x scale and RangedAttackNow
    /// uses it for bullet direction.
    /// </summary>
    protected float m_lookDirection = 1;
    private float m_oldDir;

    protected bool m_canMove = true;
    protected bool m_onPlatform;
    protected bool m_needMoveLeft;
    protected bool m_needMoveRight;
    /// <summary>
    /// Set by StopMove so repeated stops are skipped. Move and the onPlatform setter clear it.
    /// </summary>
    protected bool m_stoped;

    protected Transform m_art;
    protected Animator m_anim;
    protected bool m_sit;
    protected Transform m_attackPos;
    protected int m_attackType = -1;

    /// <summary>
    /// While true, movement forces are cut to a tenth. With m_canMove false, Update keeps pushing
    /// in m_moveABitDir.
    /// </summary>
    protected bool m_canMoveABit;
    protected float m_moveABitDir;

    protected Platform m_platform;

    protected BaseState m_state;

    protected bool m_dead;

    public int m_maxHealth = 2;
    protected int m_health = 1;

    protected Transform m_meleeSensor;

    public bool m_needShakeOnAttack;
    public float m_shakeForce;

    protected MyCamera m_cam;

    protected bool m_isPlayer;

    protected virtual void Start()
    {
        // Subclasses can change m_maxHealth before calling base.Start, and health still starts
        // full.
        m_health = m_maxHealth; 

        m_body = GetComponent<Rigidbody2D>();
        m_wheel = transform.Find("wheel").GetComponent<Rigidbody2D>();
        m_wheel.GetComponent<Wheel>().Init(this);
        m_joint = transform.Find("wheel").GetComponent<HingeJoint2D>();
        m_art = transform.Find("art");
        m_attackPos = transform.Find("art/attack_pos");      
        m_anim = GetComponent<Animator>();
        m_meleeSensor = transform.Find("art/melee_hit_sensor");
        m_level = GameObject.Find ("_LEVEL").GetComponent<Level>();

        // The sensor stays inactive until EnableMeleeSensor runs.
        if (m_meleeSensor) {
            m_meleeSensor.gameObject.SetActive (false);
        }

        m_cam = GameObject.Find("Main Camera").GetComponent<MyCamera>();

        m_player = GameObject.Find ("player").GetComponent<Player> ();
    }

    Player m_player;
    Level m_level;

    protected virtual void Move(float dir)
    {
        if (m_canMove == false && m_canMoveABit==false)
            return;

        m_stoped = false;
        // Worked example with m_moveForce 40 and dir 1: the force is 40 on a platform, 20 in the
        // air, and 2 in the air with m_canMoveABit.
        Vector2 newForce = new Vector2(m_moveForce*dir, 0);
        if (m_onPlatform == false)
            newForce /=2;
        if (m_canMoveABit)
            newForce /= 10;
        // одно колесо
        m_body.AddForce(newForce);

        // два колеса
        m_wheel.AddForce(newForce);
        // Clearing the wheel's spin and unfreezing rotation undoes what StopMove set, so the wheel
        // can roll again.
        m_wheel.angularVelocity = 0;
        m_wheel.constraints = RigidbodyConstraints2D.None;
        m_lookDirection = dir;

        // Only the body's x velocity is clamped; the wheel is not.
        CheckMaxSpeed();
    }

    public virtual void StopMove() {
        // Braking works only on the ground, and only once until something clears m_stoped.
        if (m_onPlatform == false || m_stoped==true)
            return;

        m_body.velocity = new Vector2 ();

        // два колеса
        m_wheel.velocity = new Vector2();
        m_stoped = true;
        m_wheel.angularVelocity = 0;
        m_wheel.inertia = 0;
        m_wheel.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public bool needMoveLeft {
        set {
            m_needMoveLeft = value;
            Test ();
        }
    }

    public bool needMoveRight {
        set {
            m_needMoveRight = value;
            Test();
        }
    }

    void Test() {
        
    }

    public void Jump() { 
        if (m_onPlatform == false)
            return;
        Vector2 force = new Vector2 (0, m_jumpForce);
        m_body.AddForce(force);
        m_wheel.AddForce (force);
    }


    public virtual void FixedUpdate () { 
        if (m_dead)
            return;
    }

    protected void CheckMaxSpeed() {
        Vector2 vel = m_body.velocity;
        if (vel.x > m_maxSpeed) {
            vel.x = m_maxSpeed;
        }

        if (vel.x < -m_maxSpeed) {
            vel.x = -m_maxSpeed;
        }

        m_body.velocity = vel;
    }

    public virtual void Update () {
        float gray = 0.5f;
        // Each frame r, g and b move 5% of the remaining gap toward 0.5. Example: r = 1 gives val
        // = -0.025, so r becomes 0.975. Any value below 0.5 snaps to 0.5. This runs before the
        // death check, so dead bodies still fade.
        if (m_color.r > gray) {
            float val = gray - m_color.r;

            val *= 0.05f;
            m_color.r += val;
            m_color.g += val;
            m_color.b += val;
        }

        if (m_color.r < gray) {
            m_color = new Color (0.5f, 0.5f, 0.5f, 1f);
        }
        m_art.GetComponent<SpriteRenderer>().material.SetColor("_TintColor", m_color);

        if (m_dead)
            return;

        // Non-player actors more than 25 units away in x from the player are made Static and skip
        // the rest of the update. Coming back in range makes them Dynamic again.
        if (m_isPlayer == false) {
			float distance = Mathf.Abs(m_player.transform.position.x - transform.position.x);
                if (distance > 25) {
                    m_body.bodyType = RigidbodyType2D.Static;
                    return;
                }
                m_body.bodyType = RigidbodyType2D.Dynamic;
        }

        if (m_state != null)
            m_state.Update(this);

        // During a melee attack the art keeps its facing even if m_lookDirection changes.
        // realLookDirrection reads that scale.
        if (m_attackType != MELEE_ATTACK) {
            m_art.localScale = new Vector3(m_lookDirection, 1, 1);
        }

        
        // With no flag set, the actor brakes. With both flags set, opposite forces are applied and
        // m_lookDirection ends as 1. When m_canMoveABit and m_canMove are both true, neither
        // branch moves the actor.
        if (m_canMoveABit == false) { 
            if (m_needMoveLeft == false && m_needMoveRight == false) {
                StopMove();
            }
            else if (m_canMove) {
                if (m_needMoveLeft) {
                    Move(-1);
                }
                if (m_needMoveRight) {
                    Move(1);
                }
            }
        }

        if (m_canMoveABit && m_canMove==false) {
            Move(m_moveABitDir);
        }
    }

    public virtual bool onPlatform {
        get {
            return m_onPlatform;
        }
        set {
            m_onPlatform = value;
            // Clearing m_stoped lets StopMove brake again after landing.
            m_stoped = false;
            if (onPlatform) {
                if (onLand != null)
                    onLand();
            }
            else {
                if (onJump != null) {
                    onJump();
                }
            }
        }
    }

    protected virtual void OnAttackEnd() {
         
    }

    public void ChangeState(BaseState newState) {
        // A switch happens only when the state type differs. Exit runs on the old state before
        // Enter runs on the new one.
        if (m_state.type != newState.type) {
            m_state.Exit(this);
            m_state = newState;
            m_state.Enter(this);
        }
    }

    /// <summary>
    /// Number of platform contacts currently open. Grounded means it is above 0, so leaving one of
    /// two overlapping platforms keeps the actor on the ground.
    /// </summary>
    int m_platformCount;

    public void SetPlatform(Platform platform) {
        m_platform = platform;
    }

    public Platform platform {
        get {
            return m_platform;
        }
    }

    public Vector2 GetRandomPlatformPoint() {
        if (m_platform != null) {
            // The code takes border 0 as the left end and border 1 as the right end, with the y
            // taken from the left border. Without a platform it returns the actor's own position.
            List<Transform> borders = m_platform.GetBorders();
            Vector2 left = borders[0].position;
            Vector2 right = borders[1].position;
            float randX = Random.Range(left.x, right.x);
            return new Vector2(randX, left.y);
        }
        return transform.position;
    }
        
    public void MoveFromAim(float aim) {
        m_needMoveLeft = false;
        m_needMoveRight = false;
        // The sign of aim picks the direction. Zero clears both flags, so the next Update brakes.
        if (aim > 0) {
            m_needMoveRight = true;
        }
        if (aim < 0)
            m_needMoveLeft = true;
    }

    public void SetLookDir(float val) {
        m_lookDirection = val;
    }

    public virtual void TakeDamage(int damage, DamageType type, Vector3 pos) {
        // Blood appears only while health is still above 0. Example: health 2 with damage 1 goes
        // to 1, then a second hit goes to 0 and calls Die. Later hits only push health lower, and
        // Die's guard blocks a second death.
        if (m_health > 0)
            m_level.CreateBloodFX(pos);
        m_health -= damage;
        if (OnDamageTakenEvent!=null)
            OnDamageTakenEvent(damage);
        if (m_health <= 0)
            Die();
        m_color = new Color(1, 1, 1, 1);
    }

    protected virtual void Die() {
        // m_dead makes this run once. The actor is removed from the level, stopped, given animator
        // state 10, and moved with its children to the "dead_bodies" physics layer.
        if (m_dead == false) {
            GameObject.Find("_LEVEL").GetComponent<Level>().RemoveEnemy(this);

            StopMove();
            m_dead = true;
            m_needMoveLeft = false;
            m_needMoveRight = false;
            m_anim.SetInteger("state_id", 10);

            HandyFunctions.SetPhysicsLayerRecursively("dead_bodies", gameObject);
        }
    }

    public void GetHealth(int heal) {
        m_health += heal;
        // Example: health 1, max 2, heal 3. Health becomes 4, heal drops to 1, health is capped at
        // 2, and the event reports 1.
        if (m_health > m_maxHealth) {
            heal -= m_health - m_maxHealth; 
            m_health = m_maxHealth;
        }
        if (OnHealedEvent!=null)
            OnHealedEvent(heal);
        m_color = new Color(1, 1, 1, 1);
    }

    public virtual void RangedAttackNow() {
        Bullet bullet = Instantiate(m_bulletPrefab).GetComponent<Bullet>();
        bullet.transform.position = m_attackPos.position;
        // The direction is m_lookDirection, not the art's frozen facing.
        bullet.Init(m_lookDirection);
    }

    public float realLookDirrection {
        get {
            return m_art.transform.localScale.x;
        }
    }

    public void EnableMeleeSensor() {
        if (m_needShakeOnAttack == true)
            m_cam.Shake(m_shakeForce);
		if (m_meleeSensor!=null) {
			m_meleeSensor.gameObject.SetActive(true);
		}
    }

    public void DisableMeleeSensor() {
		if (m_meleeSensor!=null) {
			m_meleeSensor.gameObject.SetActive(false);
		}
    }

    public virtual void IncPlatform() {
        m_platformCount++;
        // Every call sets onPlatform, so onLand is raised again even when the actor was already
        // grounded.
        if (m_platformCount>0)
            onPlatform = true;
    }


    public void DecPlatform() {
        m_platformCount--;
        if (m_platformCount<1)
            onPlatform = false;
    }

    public bool canMove {
        get {
            return m_canMove;
        }
        set {
            m_canMove = value;
        }
    }
}
