/*
 * Player-controlled AliveObject, also reachable through the static instance. Each Update applies
 * fast-fall limits, runs the base update and ticks the boss shield and particle damage. It then
 * reads keyboard and joystick input into movement, sit and attack flags and picks one Animator
 * state id, with fall and dog-interaction animations overriding the rest. Drop triggers add food
 * and poop, food is spent to feed the Dog, and trigger colliders start the boss sequence. During
 * the boss battle, FixedUpdate eases move force and max speed down to fixed values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : AliveObject
{
    private static Player m_instance = null;


    private int m_bananaCount;
    private int m_cookieCount;
    private int m_sushiCount;

    /// <summary>
    /// Static, so the value is shared across instances; Start resets it to 0, and countPoo reads it
    /// without an instance.
    /// </summary>
    private static int m_poopCount;


    private GameObject m_jetHolder;

    private int m_attackTypeCounter;

    /// <summary>
    /// Seconds between damage ticks from the boss particles.
    /// </summary>
    private float MAX_PARTICLES_TIME = 0.7f;
    private bool m_inBossParticles;
    private float m_particlesTimer;

    private bool m_isBlockMoving;

    /// <summary>
    /// Set by PlayAnimation for dog interactions. While it is not NONE it overrides the animation
    /// chosen in Update, except on a frame where a melee animation was just sent.
    /// </summary>
    private PlayerAnimationStates m_animActionWithDog = PlayerAnimationStates.NONE;

    private bool m_canJumpNow = true;


    //fx
    private GameObject m_shield;

    private GameObject m_shotFX;
    private GameObject m_sword1FX;
    private GameObject m_sword2FX;

    protected override void Start()
    {
        m_poopCount = 0;

        m_isPlayer = true;

        base.Start();

        m_instance = this;

        m_jetHolder = transform.Find("jet_holder").gameObject;
        m_jetHolder.SetActive(false);

        m_shield = transform.Find("art/energy_shield").gameObject;
        m_shield.SetActive(false);

        m_shotFX = transform.Find("laser_sound").gameObject;
        m_shotFX.SetActive(false);

        m_sword1FX = transform.Find("sword1_sound").gameObject;
        m_sword1FX.SetActive(false);

        m_sword2FX = transform.Find("sword2_sound").gameObject;
        m_sword2FX.SetActive(false);
    }

    public override void FixedUpdate()
    {

        base.FixedUpdate();


        if (m_inBossBattle)
        {

            // Each fixed step lowers the value by 10 per second until it reaches the target, then
            // clamps; e.g. with fixedDeltaTime 0.02 a force of 6 drops 0.2 a step and settles at
            // 4.8.
            float needForce = 4.8f;
            if (m_moveForce > needForce)
            {
                m_moveForce -= Time.fixedDeltaTime * 10;
            }

            if (m_moveForce < needForce)
            {
                m_moveForce = needForce;
            }


            float needMaxSpeed = 0.35f;
            if (m_maxSpeed > needMaxSpeed)
            {
                m_maxSpeed -= Time.fixedDeltaTime * 10;
            }

            if (m_maxSpeed < needMaxSpeed)
            {
                m_maxSpeed = needMaxSpeed;
            }

        }
    }

    public override void Update()
    {

        // In fast fall, downward speed is capped at 50. Below y 10 the jet shows and velocity is
        // scaled by 0.6 every frame, and x is held between -4 and 0.
        if (m_cam.inFastFall)
        {
            var vel = m_body.velocity;

            if (vel.y < -50)
            {
                vel.y = -50;
            }

            if (transform.position.y < 10)
            {
                m_jetHolder.SetActive(true);
                vel *= 0.6f;
            }

            m_body.velocity = vel;

            if (transform.position.x > 0f)
            {
                transform.position = new Vector3(0, transform.position.y, transform.position.z); 
            }

            if(transform.position.x < -4f)
            {
                transform.position = new Vector3(-4, transform.position.y, transform.position.z);
            }
        }

        base.Update();



        // This countdown runs even after death because it comes before the m_dead check. When
        // m_shieldTime drops below 0, the player takes 1 melee damage and the shield is hidden.
        if(m_shieldActivated)
        {

            m_shieldTime -= Time.deltaTime;

            if(m_shieldTime < 0)
            { 

                TakeDamage(1, DamageType.MELEE, transform.position);

                m_shield.SetActive(false);

            }
        }


        if(m_dead)
        {
            return;
        }

        // Inside the boss particles the player loses 1 health every MAX_PARTICLES_TIME seconds,
        // but not below 1. At 1 health the shield turns on, which starts the countdown above.
        if (m_inBossParticles)
        {

            m_particlesTimer -= Time.deltaTime;

            if(m_particlesTimer < 0 && m_health > 1)
            {
                TakeDamage(1, DamageType.RANGED, transform.position);

                m_particlesTimer = MAX_PARTICLES_TIME;
            }

            if(m_health == 1 && !m_shieldActivated)
            {
                m_shieldActivated = true;

                m_shield.SetActive(true);
            }
        }

        UpdateInputs();

    

        // The animation choice is layered in this order: stand, run, sit, melee or ranged attack,
        // fast fall, then dog interaction, and each later check overrides the earlier ones.
        m_runing = false;
        PlayerAnimationStates anim = PlayerAnimationStates.STAND;
        if (m_needMoveLeft || m_needMoveRight)
        {
            anim = PlayerAnimationStates.RUN;
            m_runing = true;
        }

        if (m_sit)
        {
            anim = PlayerAnimationStates.SIT;
        }

        m_anim.SetBool("runing", m_runing);

        // meleeSet makes each swing send its animation once, alternating two kick animations and
        // sounds by the parity of m_attackTypeCounter; OnAttackEnd clears it.
        if (m_attackType == MELEE_ATTACK && !meleeSet)
        {
            meleeSet = true;
            if (m_attackTypeCounter % 2 == 0)
            {
                anim = PlayerAnimationStates.KICK_STAND;

                HandyFunctions.CreateSound(m_sword1FX);

            }
            else
            {
                anim = PlayerAnimationStates.KICK_STAND_2;

                HandyFunctions.CreateSound(m_sword2FX);
            }

            m_attackTypeCounter++;

            m_anim.SetInteger("state_id", (int)anim);
        }


        // m_attackType 0 means the ranged button is held. While running, no shooting animation is
        // set; m_needExtraBullet is raised instead for AttackIfExtraBulet to use.
        if(m_attackType == 0)
        {
            if (m_sit)
            {
                anim = PlayerAnimationStates.RANGED_ATTACK_SIT;
            }
            else
            if (!m_runing)
            {
                anim = PlayerAnimationStates.RANGED_ATTACK;
            }
            else
            {
                m_needExtraBullet = true;
            }
        }


        if(m_cam.inFastFall)
        {
            anim = PlayerAnimationStates.FALL;
        }

        if(m_animActionWithDog != PlayerAnimationStates.NONE)
        {
            anim = m_animActionWithDog; 
        }

        if (!meleeSet)
        {
            m_anim.SetInteger("state_id", (int)anim);
        }

        if(transform.position.y < -5f)
        {
            Die();
        }

    }

    /// <summary>
    /// Fires one bullet if a running shot was queued in Update, clearing the flag so it fires only
    /// once.
    /// </summary>
    public void AttackIfExtraBulet()
    {
        if(m_needExtraBullet)
        {
            m_needExtraBullet = false;

            RangedAttackNow();
        }
    }

    private void UpdateInputs()
    {

       
        UpdateDogAction();



        // Melee input is ignored once the dog is dead or during fast fall.
        if(Input.GetMouseButtonDown(1) || Input.GetKeyUp("joystick button 3"))
        {
            if(!Dog.instance.isDead && !m_cam.inFastFall)
            {
                m_attackType = MELEE_ATTACK;
                StopMove();
            }
        }


        float axisH = Input.GetAxis("Horizontal");
        float axisV = Input.GetAxis("Vertical");


        float th6 = Input.GetAxis("6thax");


        if (Input.GetKeyDown(KeyCode.S) || axisV < 0f)
        {

            
            // Sitting is refused during a melee attack.
            if (m_attackType != MELEE_ATTACK)
            {
                m_sit = true;
                StopMove();

                if(axisV < 0f)
                {
                    axisDown = true;
                }
            }
        }
        if(Input.GetMouseButtonDown(0) || Input.GetKeyDown("joystick button 2"))
        {
            m_attackType = 0;

        }
        if(Input.GetMouseButtonUp(0) || Input.GetKeyUp("joystick button 2"))
        {
            if(m_attackType == 0)
            {
                m_attackType = -1;
            }
        }


        Debug.Log("horAxis: " + axisH + " vert: " + axisV + " th6: " + th6);

        // Keys use down and up events, while the stick sets axisLeft and axisRight. Only movement
        // started by the stick is cleared when it returns; e.g. pushing left sets axisLeft, and
        // going back to 0 clears needMoveLeft.
        if (Input.GetKeyDown(KeyCode.A) || axisH < 0f)
        {
            needMoveLeft = true;
            if(axisH < 0f)
            {
                axisLeft = true;
            }
        }

        if(Input.GetKeyUp(KeyCode.A) || (axisH >= 0f && axisLeft))
        {
            needMoveLeft = false;
            axisLeft = false;
        }

        if(Input.GetKeyDown(KeyCode.D) || axisH > 0f)
        {
            needMoveRight = true;
            if (axisH > 0f)
            {
                axisRight = true;
            }

        }

        if(Input.GetKeyUp(KeyCode.D) || (axisH <= 0f && axisRight))
        {
            needMoveRight = false;
            axisRight = false;
        }

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown("joystick button 0"))
        {
            if(m_canJumpNow)
            {
                Jump();
            }
        }

        if (Input.GetKeyUp(KeyCode.S) || (axisV == 0f && axisDown))
        {

            m_sit = false;
            axisDown = false;
        }

        // Recomputed every frame: sitting, melee, attack type 2 or a movement block each stop
        // movement.
        m_canMove = true;
        if (m_sit || m_attackType == MELEE_ATTACK || m_attackType == 2 || m_isBlockMoving)
        {
            m_canMove = false;
        }
    }

    /// <summary>
    /// Seconds the boss shield lasts, counted down in Update.
    /// </summary>
    private float m_shieldTime = 6f;

    /// <summary>
    /// Cooldown for the joystick feed axis, which reads nonzero every frame while held, limiting
    /// feeding to once per 0.3 seconds.
    /// </summary>
    private float feedJoystickDelay = 0.3f;

    private void UpdateDogAction()
    {
        feedJoystickDelay -= Time.deltaTime;


        // Dog interactions need both on the ground and within dog.positionOffset of each other on
        // x.
        if (onPlatform && Dog.instance.IsOnFloor())
        {

            float dist = Mathf.Abs(transform.position.x - Dog.instance.transform.position.x);

            if (dist < Dog.instance.positionOffset)
            {
                if (Input.GetKeyDown(KeyCode.Q) || (Input.GetAxis("6thax") < 0 && feedJoystickDelay < 0f))
                {

                    feedJoystickDelay = 0.3f;

                    int maxCount = m_bananaCount + m_sushiCount + m_cookieCount;
                    if (maxCount > 0)
                    {
                        PlayAnimation(PlayerAnimationStates.FEED);

                        // Picks a food type weighted by count. Random.Range draws 1 to the total
                        // (the int max is exclusive), and the draw maps to banana, then sushi,
                        // then cookie; e.g. 2 bananas, 1 sushi and 3 cookies give 1-2 banana, 3
                        // sushi, 4-6 cookie.
                        int id = Random.Range(1, maxCount + 1);

                        DropType type = DropType.NONE;
                        if (id <= m_bananaCount)
                        {
                            m_bananaCount--;

                            type = DropType.BANANA;
                        }
                        else if (id <= m_bananaCount + m_sushiCount)
                        {
                            m_sushiCount--;
                            type = DropType.SUSHI;
                        }
                        else
                        {
                            m_cookieCount--;
                            type = DropType.COOKIE;
                        }

                        // The dropped food is flagged as feeding so the player's trigger ignores
                        // it, and the collider on its img child is removed.
                        GameObject drop = DropManager.instance.GetDrop(type);
                        drop.transform.position = Dog.instance.transform.position + Vector3.up;
                        drop.GetComponent<Drop>().isFeedingInProgress = true;

                        Destroy(drop.transform.Find("img").GetComponent<BoxCollider2D>());

                        Dog.instance.Feed();
                      

                    }
                }

                if (Input.GetKeyDown(KeyCode.W) || Input.GetAxis("7thax") > 0)
                {
                    // Stroking, and playing below, start only when the dog's need value is at
                    // least 80.
                    if (Dog.instance.needStroking >= 80)
                    {
                        Dog.instance.PlayAnimation(DogAnimType.STROKING);
                        PlayAnimation(PlayerAnimationStates.STROKING);
                    }
                }
                if (Input.GetKeyDown(KeyCode.E) || Input.GetAxis("7thax") < 0)
                {
                    if (Dog.instance.needPlay >= 80)
                    {
                        Dog.instance.PlayAnimation(DogAnimType.PLAY);
                        PlayAnimation(PlayerAnimationStates.PLAY);  
                    }
                }

            }
        }
    }

    public bool inBossBattle { get { return m_inBossBattle; } }

    private void OnCollisionEnter2D(Collision2D collision)
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.tag == "drop")
        {

            var drop = collision.gameObject.GetComponent<Drop>();

            if (drop == null)
                return;

            if (drop.isFeedingInProgress)
                return;


            switch (drop.type)
            {
                case DropType.BANANA:
                    m_bananaCount++;
                    break;

                case DropType.COOKIE:
                    m_cookieCount++;
                    break;

                case DropType.SUSHI:
                    m_sushiCount++;
                    break;

                case DropType.POOP:
                    m_poopCount++;
                    break;

            }

            drop.Destroy();
        }

        // Runs once. It switches the music, shows the camera cinematic, starts the boss particles
        // and sound, sets x speed to 3.7 and disables jumping.
        if(collision.tag == "boss_triger" && !m_inBossBattle)
        {
            m_inBossBattle = true;

            GameObject.Find("MusicControl").GetComponent<CombatMusicControl>().EndingMusic();

            GameObject.Find("Main Camera").GetComponent<Animator>().SetTrigger("show");
            GameObject.Find("boss_particles_for_shield").GetComponent<ParticleSystem>().Play();
            GameObject.Find("boss_sound").GetComponent<AudioSource>().enabled = true;

            m_body.velocity = new Vector2(3.7f, m_body.velocity.y);

         
            Debug.Log("CURR SPEED: " + m_body.velocity.x);

            m_canJumpNow = false;
        }

        if (collision.tag == "particles_triger")
        {

            // Only the first entry starts the timer, so entering again does not reset it.
            if(!m_inBossParticles)
            {
                m_inBossParticles = true;
                m_particlesTimer = MAX_PARTICLES_TIME;
            }


        }

    }

    protected override void Die()
    {
        base.Die();

        GameObject.Find("UI").GetComponent<UIManager>().ShowGameOver();
    }

    public void PlayAnimation(PlayerAnimationStates anim)
    {
        m_animActionWithDog = anim;
    }

    /// <summary>
    /// Spawns a bullet at m_attackPos facing m_lookDirection and plays the laser sound.
    /// </summary>
    public override void RangedAttackNow()
    {
        var bullet = Instantiate(m_bulletPrefab).GetComponent<Bullet>();
        bullet.transform.position = m_attackPos.position;
        bullet.Init(m_lookDirection);

        HandyFunctions.CreateSound(m_shotFX);
    }


    /// <summary>
    /// Turns off the laser audio source, allows the next melee animation, and clears a melee attack
    /// type while leaving a ranged one.
    /// </summary>
    protected override void OnAttackEnd()
    {
        transform.Find("laser_sound").GetComponent<AudioSource>().enabled = false;
        meleeSet = false;
        if (m_attackType == MELEE_ATTACK)
        {
            m_attackType = -1;
        }
    }

    /// <summary>
    /// Turns toward the dog, shows the cinematic, and stops and locks movement. After one second,
    /// WaitAndPrint sets the NOOO animation and shows game over.
    /// </summary>
    public void DogDie()
    {

        if (transform.position.x > Dog.instance.transform.position.x)
        {
            SetLookDir(-1);
        }
        else
        {
            SetLookDir(1);
        }

        StartCoroutine(WaitAndPrint(1.0f));

        m_cam.ShowCinematic();

        StopMove();
        m_needMoveLeft = false;
        m_needMoveRight = false;

        m_isBlockMoving = true;


    }

    IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        PlayAnimation(PlayerAnimationStates.NOOO);

        GameObject.Find("UI").GetComponent<UIManager>().ShowGameOver();

    }


    public void StartMoveABit()
    {
        m_canMoveABit = true;
        m_moveABitDir = m_art.localScale.x;

    }

    public void StopMoveABit()
    {
        m_canMoveABit = false;
        m_moveABitDir = 0;

        StopMove();
    }


    public bool isBlockMoving
    {
        get
        {
            return m_isBlockMoving;
        }

        set
        {
            // Setting true also stops the player at once. Setting false only lifts the block, and
            // UpdateInputs allows movement again on the next frame.
            m_isBlockMoving = value;


            if(m_isBlockMoving)
            {
                StopMove();
            }
        }
    }

    public int direction
    {
        get
        {
            // Returns 1 when the art child's x scale is positive, otherwise -1, including at 0.
            return (transform.Find("art").localScale.x) > 0? 1 : -1;
        }

    }


    public static Player instance { get { return m_instance; } }


    /// <summary>
    /// After the base IncPlatform, fast fall ends: the jet is hidden and the camera leaves
    /// fast-fall mode, which also destroys its second background.
    /// </summary>
    public override void IncPlatform()
    {
        base.IncPlatform();

        m_jetHolder.SetActive(false);

        GameObject.Find("Main Camera").GetComponent<MyCamera>().SetFastFallMode(false);
    }

    public void ResetDeadId()
    {
        m_anim.SetInteger("state_id", 99);
    }

    /// <summary>
    /// Total food carried; feeding draws from this pool.
    /// </summary>
    public int countFood { get { return m_cookieCount + m_bananaCount + m_sushiCount; } }
    public static int countPoo { get { return m_poopCount; } }

    private bool meleeSet = false;
    private bool m_runing = false;

    private bool m_shieldActivated = false;

    private bool m_needExtraBullet = false;
    private float m_addForce = 0;

    private bool axisLeft = false;
    private bool axisRight = false;
    private bool axisDown = false;

    private bool m_inBossBattle = false;


}
