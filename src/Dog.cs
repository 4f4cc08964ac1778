/*
 * A companion dog drops in from above, lands on a platform, then follows the player by walking
 * along a recorded trail of the player's positions. Each frame, Update ticks the needs in
 * DogProperties, appends the player's position to m_cachedTargetPositions when the player has
 * moved, turns the sprite to face the player, and runs the eat, play and stroke timers, the ray
 * input and the fall. Movement itself happens in FixedUpdate through whichever DogBaseState
 * ChangeState last created. Other code reads and trims the trail through cachedTargetPos,
 * jumpIndexes, RemovePoint and RemovePoints, and reaches the dog through the static instance.
 * Eating, playing and stroking each block the player's movement for one second and then release
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dog : MonoBehaviour
{
    [SerializeField]
    private Player m_target;

    [SerializeField]
    [Space(10.0f)]
    private float m_timeOffset = 1.0f;

    [SerializeField]
    private float m_positionOffset = 1.0f;

	[SerializeField]
	[Space(10.0f)]
	private GameObject m_poopPref;

	[SerializeField]
	private DogProperties m_properties = new DogProperties();
	/// <summary>
	/// Starts at default(DogState), and ChangeState ignores a request equal to the stored type, so
	/// asking for that default value first creates no state object.
	/// </summary>
	private DogState m_currentStateType;
    private DogBaseState m_currentState;

    private Vector2 m_targetPrevPos = Vector2.zero;
    /// <summary>
    /// Recorded player positions, oldest first. Index 0 is the next point to walk to, and AddPoints
    /// inserts in front of it.
    /// </summary>
    private List<Vector2> m_cachedTargetPositions = new List<Vector2>();
    /// <summary>
    /// Each entry is a pair of trail indexes, created as [Count - 1, 0]. Both values are shifted
    /// down whenever points are removed from the front of the trail.
    /// </summary>
    private List<int[]> m_jumpStartIndex = new List<int[]>();

    private bool m_isNextIndexStartJump;
    private Animator m_animator;
    private bool m_isDead;

    #region Eat
    private bool m_eating;
    /// <summary>
    /// Duration in seconds of each activity; the matching Update method ends it once its timer goes
    /// past this value.
    /// </summary>
    private float m_eatTime = 1.0f;
    private float m_currentEatTime;

    private bool m_playing;
    private float m_plaingTime = 1.0f;
    private float m_currentPlaingTime;

    private bool m_stroking;
    private float m_strokingTime = 1.0f;
    private float m_currentStrokingTime;
    #endregion

    private GameObject m_ray;
    private bool m_canUseRay;

    /// <summary>
    /// True from spawn until the first platform contact. While it is true the dog still has its
    /// Rigidbody2D and CacheTargetPos records nothing.
    /// </summary>
    private bool m_isFalling = true;

    private GameObject m_wufSFX;

    /// <summary>
    /// Set in Start, so it stays null until a Dog has started. DogProperties calls Die, Poop and
    /// IsOnFloor through it.
    /// </summary>
    private static Dog m_instance = null;

    void Start()
    {
        m_animator = GetComponentInChildren<Animator>();
        SetInitPos();
        m_instance = this;

        // The child "wuf_sound" is kept inactive as a template; HandyFunctions.CreateSound clones
        // it whenever a bark is played.
        m_wufSFX = transform.Find("wuf_sound").gameObject;
        m_wufSFX.SetActive(false);

        // The events are subscribed only when a target is assigned in the inspector.
        if (m_target != null)
        {
            m_target.onJump += TargetJump;
            m_target.onLand += TargetLand;
        }

        m_ray = transform.Find("ray").gameObject;
        m_ray.SetActive(false);

        PlayAnimation(DogAnimType.FALL);
    }

    void Update()
    {
        // Once Die has run, all per-frame work stops, including the needs tick, so mood cannot
        // reach zero and call Die a second time.
        if (m_isDead)
        {
            return;
        }
        m_properties.Update();
        // CacheTargetPos must run before UpdateTargetPos. isTargetMove compares against the
        // position saved on the previous frame; with the order swapped it would compare the player
        // to itself and record nothing.
        CacheTargetPos();
        UpdateTargetPos();
        DebugDrawPath();
        UpdateDirection();
        UpdateEatTime();
        UpdatePlaingTime();
        UpdateStrokingTime();
        UpdateRay();
        UpdateFalling();
    }

    void FixedUpdate()
    {
        // State logic runs on the physics step, separately from the per-frame bookkeeping in
        // Update.
        UpdateState();
    }

    private void UpdateFalling()
    {
        if (m_isFalling)
        {
            if (IsOnFloor())
            {
                //we landed
                Destroy(GetComponent<Rigidbody2D>());
                // Clearing the flag keeps later frames from fetching the Rigidbody2D that was just
                // destroyed.
                m_isFalling = false;
                PlayAnimation(DogAnimType.SIT);
                ChangeState(DogState.SIT);
                Poop();
                // Seeds the trail from the landing spot to the player's x. For example, with the
                // dog at x = -2 and the player at x = -1.5, about five points from -1.9 to -1.5
                // are added, all at the dog's height.
                AddPoints(transform.position, m_target.transform.position);
            }
            else
            {
                //we are in the air
                Vector2 vel = GetComponent<Rigidbody2D>().velocity;
                if (vel.y < -50)
                {
                    vel.y = -50; //calculate gravity, sprite can go through the platform if it falls too fast
                }

                // Below height 10 the velocity keeps 80% of its value each frame, so after three
                // frames it is about 51% of what it was.
                if (transform.position.y < 10f)
                {
                    vel *= 0.8f;
                }

                // Keeps the falling dog's x within -4 to 0.
                if (transform.position.x > 0)
                {
                    transform.position = new Vector3(0, transform.position.y, transform.position.z);
                }
                if (transform.position.x < -4)
                {
                    transform.position = new Vector3(-4, transform.position.y, transform.position.z);
                }

                // Vector2 is a value type, so the edited copy has to be written back to take
                // effect.
                GetComponent<Rigidbody2D>().velocity = vel;
            }
        }

    }

    private void UpdateRay()
    {
        if (m_canUseRay)
        {
            // The ray is a single charge. UpdatePlaingTime grants it and this branch spends it.
            if (Input.GetKeyDown(KeyCode.R) || Input.GetAxis("6thax") > 0)
            {
                m_ray.SetActive(true);
                m_canUseRay = false;
                GameObject.Find("Main Camera").GetComponent<MyCamera>().Shake(0.1f);
                // Faces the player's direction. UpdateDirection skips flipping while the ray
                // object is active, so this facing holds while the ray is shown.
                transform.localScale = new Vector3(Player.instance.direction, 1, 1);
                DogPropertiesUI.instance.ShowIcon(DogAnimType.RAY, false, true);
            }
        }
    }

    private void UpdateEatTime()
    {
        if(m_eating)
        {
            m_currentEatTime += Time.deltaTime;
            if(m_currentEatTime > m_eatTime)
            {
                // Releases the movement block set by PlayAnimation(EAT).
                Player.instance.isBlockMoving = false;
                m_currentEatTime = 0;
                m_eating = false;
                PlayAnimation(DogAnimType.SIT);
				Player.instance.PlayAnimation(PlayerAnimationStates.NONE);	
			}
        }
    }

    private void UpdatePlaingTime()
    {
        if (m_playing)
        {
            m_currentPlaingTime += Time.deltaTime;
            if (m_currentPlaingTime > m_plaingTime)
            {
                Player.instance.isBlockMoving = false;
                m_currentPlaingTime = 0;
                m_playing = false;
                PlayAnimation(DogAnimType.SIT);
                // Finishing a play session grants the ray charge used by UpdateRay.
                m_canUseRay = true;
                DogPropertiesUI.instance.ShowIcon(DogAnimType.RAY, true, true);
				Player.instance.PlayAnimation(PlayerAnimationStates.NONE);
			}
        }
    }

    private void UpdateStrokingTime()
    {
        if (m_stroking)
        {
            m_currentStrokingTime += Time.deltaTime;
            if (m_currentStrokingTime > m_strokingTime)
            {
                Player.instance.isBlockMoving = false;
                m_currentStrokingTime = 0;
                m_stroking = false;
                PlayAnimation(DogAnimType.SIT);
                // The heal amount is the inspector value healEffect, in the range 0 to 10.
                Player.instance.GetHealth(m_properties.healEffect);
				Player.instance.PlayAnimation(PlayerAnimationStates.NONE);
			}
        }
    }

    /// <summary>
    /// Besides setting animator flags, EAT, PLAY and STROKING start the timed activities and block
    /// the player's movement until their timers end. PLAY and STROKING also drive their need to
    /// zero.
    /// </summary>
    public void PlayAnimation(DogAnimType animType)
    {
        switch (animType)
        {
            case DogAnimType.RUN:

                // RUN and SIT clear the eat and play flags, which ends those animations early. SIT
                // also clears fall.
                m_animator.SetBool("play", false);
                m_animator.SetBool("eat", false);

                m_animator.SetBool("go", true);
                break;

            case DogAnimType.SIT:
                m_animator.SetBool("fall", false);
                m_animator.SetBool("play", false);
                m_animator.SetBool("eat", false);
                m_animator.SetBool("go", false);                
                break;

            case DogAnimType.EAT:
                Player.instance.isBlockMoving = true;
                m_eating = true;
                m_currentEatTime = 0;
                m_animator.SetBool("eat", true);
                break;

            case DogAnimType.PLAY:
                Player.instance.isBlockMoving = true;
                m_playing = true;
                // Subtracting 100 takes any need between 0 and 100 to zero or below. AddNeedPlay
                // then clamps it to 0 and adds 25 to mood.
                m_properties.AddNeedPlay(-100);
                m_animator.SetBool("play", true);
                HandyFunctions.CreateSound(m_wufSFX);
                break;

            case DogAnimType.STROKING:
                Player.instance.isBlockMoving = true;
                m_stroking = true;
                m_properties.AddNeedStroking(-100);
                HandyFunctions.CreateSound(m_wufSFX);
                break;

            case DogAnimType.DEAD:
                m_animator.SetBool("dead", true);
                break;
			case DogAnimType.FALL:
				m_animator.SetBool("fall", true);
				break;
        }
    }

    public bool IsOnFloor()
    {
        // Casts half a unit straight down from the pivot; any hit tagged "platform" counts as
        // floor.
        List<RaycastHit2D> hit = new List<RaycastHit2D>(Physics2D.RaycastAll(transform.position, Vector2.down, 0.5f));
        int plPos = hit.FindIndex(x => x.collider.tag == "platform");
        if (plPos >= 0)
        {
            return true;
        }

        return false;
    }

    public void ChangeState(DogState newState)
    {
        // Calling with the current type does nothing. Otherwise the old state exits before the new
        // one is built and entered, and unknown values fall back to sitting.
        if (m_currentStateType != newState)
        {
            m_currentStateType = newState;
            if (m_currentState != null)
            {
                m_currentState.Exit(this);
            }

            switch (newState)
            {
                case DogState.FOLLOW:
                    m_currentState = new DogFollowState();
                    break;
                case DogState.SIT:
                    m_currentState = new DogSitState();
                    break;
                case DogState.DEAD:
                    m_currentState = new DogDeadState();
                    break;
                default:
                    m_currentState = new DogSitState();
                    break;
            }

            m_currentState.Enter(this);
        }
    }

    /// <summary>
    /// Drops the oldest trail point and shifts every jump pair down by one. The trail must not be
    /// empty, or RemoveAt throws. Only the first pair is checked for removal, once its start index
    /// goes negative.
    /// </summary>
    public void RemovePoint()
    {
        m_cachedTargetPositions.RemoveAt(0);
        if (m_jumpStartIndex.Count > 0)
        {
            for (int counter = 0; counter < m_jumpStartIndex.Count; counter++)
            {
                m_jumpStartIndex[counter][0]--;
                m_jumpStartIndex[counter][1]--;
            }
            if (m_jumpStartIndex[0][0] < 0)
            {
                m_jumpStartIndex.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// With pairs [3,0] and [8,0], RemovePoints(5) leaves [-2,-5] and [3,-5], and then removes the
    /// first pair. RemoveRange throws if count is larger than the trail length.
    /// </summary>
    public void RemovePoints(int count)
    {
        m_cachedTargetPositions.RemoveRange(0, count);
        if (m_jumpStartIndex.Count > 0)
        {
            for (int counter = 0; counter < m_jumpStartIndex.Count; counter++)
            {
                m_jumpStartIndex[counter][0] -= count;
                m_jumpStartIndex[counter][1] -= count;
            }
            if (m_jumpStartIndex[0][0] < 0)
            {
                m_jumpStartIndex.RemoveAt(0);
            }
        }
    }

	/// <summary>
	/// Each point goes in at the rising counter, so the new points stay in walking order ahead of
	/// the existing trail. Steps are 0.1 along x at the start height, and the last point can
	/// overshoot endPoint by up to 0.1. If both x values are equal, nothing is added.
	/// </summary>
	public void AddPoints(Vector2 startPoint, Vector2 endPoint)
	{
		Vector2 tempPos = startPoint;
        int counter = 0;
        if (tempPos.x < endPoint.x)
		{
			while (tempPos.x < endPoint.x)
			{
				tempPos.x += 0.1f;
				m_cachedTargetPositions.Insert(counter, tempPos);
                counter++;
			}
		}
		else
		{
			while (tempPos.x > endPoint.x)
			{
				tempPos.x -= 0.1f;
				m_cachedTargetPositions.Insert(counter, tempPos);
                counter++;
            }
		}
	}

	/// <summary>
	/// True only when both rays hit the same collider tagged "platform". If the dog has no platform
	/// beneath it, null never matches a found collider.
	/// </summary>
	public bool IsOnTheOneFloorWithTarget()
    {
        Collider2D dogCollider = null;
        List<RaycastHit2D> hit = new List<RaycastHit2D>(Physics2D.RaycastAll(transform.position, Vector2.down, 0.5f));
        int plPos = hit.FindIndex(x => x.collider.tag == "platform");
        if (plPos >= 0)
        {
            dogCollider = hit[plPos].collider;
        }

        hit = new List<RaycastHit2D>(Physics2D.RaycastAll(m_target.transform.position, Vector2.down, 0.5f));
        plPos = hit.FindIndex(x => x.collider.tag == "platform");
        if (plPos >= 0)
        {
            return dogCollider == hit[plPos].collider;
        }

        return false;
    }

	/// <summary>
	/// Index 1 is compared against the dog's own height. A difference above 0.01 means the next
	/// step changes level. At least two points are needed.
	/// </summary>
	public bool IsNextPointInJump()
	{
		if (m_cachedTargetPositions.Count <= 1)
		{
			return false;
		}

		return Mathf.Abs(transform.position.y - m_cachedTargetPositions[1].y) > 0.01f;
	}

	/// <summary>
	/// Spawns a poop drop at the dog's position and barks.
	/// </summary>
	public void Poop()
	{
		PlayAnimation(DogAnimType.POOP);
		GameObject drop = DropManager.instance.GetDrop(DropType.POOP);
		drop.transform.position = transform.position;
        HandyFunctions.CreateSound(m_wufSFX);
	}

	/// <summary>
	/// Hunger drops by 15, which raises mood by 7.5, and the poop need rises by 30.
	/// </summary>
	public void Feed()
	{
		PlayAnimation(DogAnimType.EAT);
		m_properties.AddNeedEat(-15);
		m_properties.AddNeedPoop(30);
	}

	/// <summary>
	/// m_isDead is set last, so the Update early return starts on the next frame.
	/// </summary>
	public void Die()
	{
		PlayAnimation(DogAnimType.DEAD);
		ChangeState(DogState.DEAD);
		Player.instance.DogDie();
        m_isDead = true;
	}

	#region Getters and setters

	#region Bool
	private bool isTargetOutOfRadius
    {
        get
        {
            // Only horizontal distance counts; height differences are ignored.
            return Mathf.Abs(transform.position.x - m_target.transform.position.x) > m_positionOffset;
        }
    }

    public bool isTargetMove
    {
        get
        {
			// Compares against the position UpdateTargetPos saved last frame. A change of more
			// than 0.01 on either axis counts as movement.
			return Mathf.Abs(m_target.transform.position.x - m_targetPrevPos.x) > 0.01f ||
					Mathf.Abs(m_target.transform.position.y - m_targetPrevPos.y) > 0.01f;           
        }
    }

    public bool isDead
    {
        get
        {
            return m_isDead;
        }
    }
    #endregion

    /// <summary>
    /// Returns the dog's own list object, so changes made by a caller affect the trail bookkeeping
    /// directly.
    /// </summary>
    public List<int[]> jumpIndexes
    {
        get { return m_jumpStartIndex; }
    }

    public Player target
    {
        get { return m_target; }
    }

    public float timeOffset
    {
        get { return m_timeOffset; }
    }

    public float positionOffset
    {
        get { return m_positionOffset; }
    }

    public List<Vector2> cachedTargetPos
    {
        get { return m_cachedTargetPositions; }
    }

    public int needEat
    {
        get { return m_properties.needEat; }
    }

    public int needPoop
    {
        get { return m_properties.needPoop; }
    }

    public int needStroking
    {
        get { return m_properties.needStroking; }
    }

    public int needPlay
    {
        get { return m_properties.needPlay; }
    }

    public float mood
    {
        get { return m_properties.mood; }
    }

    public static Dog instance
    {
        get { return m_instance; }
    }

    #endregion

    #region Debug
    /// <summary>
    /// In the Scene view, draws a blue tick half a unit up at each point and a red segment to the
    /// next point. The last point gets no tick.
    /// </summary>
    private void DebugDrawPath()
    {
        if (m_cachedTargetPositions.Count > 1)
        {
            for (int counter = 0; counter < m_cachedTargetPositions.Count - 1; counter++)
            {
                Debug.DrawLine(m_cachedTargetPositions[counter],
                                m_cachedTargetPositions[counter] + Vector2.up / 2,
                                Color.blue);
                Debug.DrawLine(m_cachedTargetPositions[counter],
                                m_cachedTargetPositions[counter + 1],
                                Color.red);
            }
        }
    }
    #endregion

    #region Local functions
    private void SetInitPos()
    {
        if (m_target != null)
        {
            // Places the dog at a random x within positionOffset of the target, at the target's
            // height. With the target at x = 3 and an offset of 1, x lands between 2 and 4.
            transform.position = new Vector3(Random.Range(m_target.transform.position.x - positionOffset,
                                                           m_target.transform.position.x + positionOffset),
                                                m_target.transform.position.y,
                                                0.0f);
        }
    }

    private void UpdateDirection()
    {
        // While the ray is showing, the facing set by UpdateRay is kept.
        if(!m_ray.activeSelf)
        {
            // A dog to the right of the player gets scale -1, so it faces left.
            if ((transform.position - m_target.transform.position).x > 0.0f)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }

    }

    private void CacheTargetPos()
    {
        if (m_isFalling) { return; }

        if (m_isNextIndexStartJump)
        {
            m_isNextIndexStartJump = false;
            // The new jump pair points at the most recently recorded trail index.
            m_jumpStartIndex.Add(new int[] { (m_cachedTargetPositions.Count - 1), 0 });
        }

        if (isTargetMove)
        {
            // Converting from Vector3 to Vector2 drops z.
            m_cachedTargetPositions.Add(m_target.transform.position);
        }
    }

    private void UpdateTargetPos()
    {
        if (m_target != null)
        {
            m_targetPrevPos = m_target.transform.position;
        }
    }

    #endregion

    private void UpdateState()
    {
        if (m_currentState != null)
        {
            m_currentState.Update(this);
        }
    }


    //when target jumps
    private void TargetJump()
    {
    }

    //when target lands
    private void TargetLand()
    {
    }

    /// <summary>
    /// Only objects tagged "drop" with feeding in progress are consumed on contact; other drops are
    /// left alone.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "drop")
        {
            Drop drop = collision.GetComponentInParent<Drop>();
            if (!drop.isFeedingInProgress)
            {
                return;
            }

            drop.Destroy();
        }
    }
}
