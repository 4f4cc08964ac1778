/*
 * Holds the dog's needs (each 0–100) and its mood (0–100), and is ticked by Dog.Update every
 * frame. Each need rises by 1 when its timer reaches its interval. During a boss battle only the
 * poop need keeps rising. A need that goes past 100 is clamped and flags a 2-point mood loss for
 * the next tick, while lowering a need raises mood. Mood reaching 0 kills the dog through
 * Dog.instance, and a full poop need makes the dog poop once it is on the floor.
 */
using UnityEngine;

[System.Serializable]
public class DogProperties
{
	#region Values of parameters
	[SerializeField]
    [Range(0, 10)]
	private int m_healEffect;

    [SerializeField]
    [Space(10.0f)]
    [Range(0, 100)]
	private int m_needEat;

    [SerializeField]
    [Range(0, 100)]
    private int m_needPoop;

    [SerializeField]
    [Range(0, 100)]
    private int m_needStroking;

    [SerializeField]
    [Range(0, 100)]
    private int m_needPlay;

    [SerializeField]
    [Space(10.0f)]
    [Header("промежуток времене через который добавится 1 значения")]
    [Range(0.01f, 10.0f)]
    private float m_needEatTime = 0.1f;

    [SerializeField]
    [Range(0.01f, 10.0f)]
    private float m_needPoopTime = 0.1f;
    
    [SerializeField]
    [Range(0.01f, 10.0f)]
    private float m_needStrokingTime = 0.2f;
    
    [SerializeField]
    [Range(0.01f, 10.0f)]
    private float m_needPlayTime = 0.2f;

	#endregion

	#region Other Values
	private float m_currentNeedEatTime;
    private float m_currentNeedPoopTime;
    private float m_currentNeedStrokingTime;
    private float m_currentNeedPlayTime;

    private Player m_player;

    /// <summary>
    /// Any capped need sets this flag, and it is consumed once per tick. Several needs overflowing
    /// in the same frame still cost only 2 mood in total.
    /// </summary>
    private bool m_needDec;
    private float m_mood = 100.0f;
    /// <summary>
    /// A need sitting at 100 overflows again on every step. With eat at 0.1 s per step, that is -2
    /// mood every 0.1 s, and mood goes from 100 to 0 in about 5 seconds.
    /// </summary>
    private float m_moodDec = -2.0f;
	#endregion
	public void Update()
    {
        // Looks up the object named "player" on every tick.
        m_player = GameObject.Find("player").GetComponent<Player>();

        m_currentNeedPoopTime += Time.deltaTime;

        if(m_currentNeedPoopTime >= m_needPoopTime)
        {
            m_currentNeedPoopTime = 0;
            AddNeedPoop(1);
        }

        // Returning here also skips the mood penalty and UpdateNeedPoop for the whole boss battle.
        if (m_player.inBossBattle) { return; }

        m_currentNeedEatTime += Time.deltaTime;
        m_currentNeedStrokingTime += Time.deltaTime;
        m_currentNeedPlayTime += Time.deltaTime;

        if (m_currentNeedEatTime >= m_needEatTime)
        {
            m_currentNeedEatTime = 0;
            AddNeedEat(1);
        }

        if (m_currentNeedStrokingTime >= m_needStrokingTime)
        {
            m_currentNeedStrokingTime = 0;
            AddNeedStroking(1);
        }

        if (m_currentNeedPlayTime >= m_needPlayTime)
        {
            m_currentNeedPlayTime = 0;
            AddNeedPlay(1);
        }

        if (m_needDec)
        {
            m_needDec = false;
            AddMood(m_moodDec);
        }        

        UpdateNeedPoop();
    }

    /// <summary>
    /// A negative val raises mood by half its size, so -15 gives +7.5. The icon shows above 80. The
    /// clamp at 0 runs after the icon choice.
    /// </summary>
    public void AddNeedEat(int val)
    {
        m_needEat += val;

        if (val < 0)
        {
            AddMood(-val / 2f);
        }

        if (m_needEat > 100)
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.EAT, true);
            m_needEat = 100;
            m_needDec = true;
        }
        else if(m_needEat > 80)
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.EAT, true);
        }
        else
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.EAT, false);
        }

        if (m_needEat < 0)
        {
            m_needEat = 0;
        }        
    }

    /// <summary>
    /// Going from 99 to 100 leaves the icon hidden; the next step, to 101, clamps the value and
    /// shows the icon. UpdateNeedPoop acts at exactly 100.
    /// </summary>
    public void AddNeedPoop(int val)
    {
        m_needPoop += val;
        if (m_needPoop > 100)
        {
            m_needPoop = 100;
            DogPropertiesUI.instance.ShowIcon(DogAnimType.POOP, true);
        }
        else
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.POOP, false);
        }
        if (m_needPoop < 0)
        {
            m_needPoop = 0;
        }
    }

    /// <summary>
    /// Reaching 0 or below adds a flat 25 mood, however large the decrease, and even when the need
    /// was already 0.
    /// </summary>
    public void AddNeedStroking(int val)
    {
        m_needStroking += val;
        if (m_needStroking > 100)
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.STROKING, true);
            m_needStroking = 100;
            m_needDec = true;
        }
        else if (m_needStroking > 80)
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.STROKING, true);
        }
        else
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.STROKING, false);
        }

        if (m_needStroking <= 0)
        {
            m_needStroking = 0;
            AddMood(25);
        }
    }

    public void AddNeedPlay(int val)
    {
        m_needPlay += val;
        if (m_needPlay > 100)
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.PLAY, true);
            m_needPlay = 100;
            m_needDec = true;
        }
        else if (m_needPlay > 80)
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.PLAY, true);
        }
        else
        {
            DogPropertiesUI.instance.ShowIcon(DogAnimType.PLAY, false);
        }
        if (m_needPlay <= 0)
        {
            m_needPlay = 0;
            AddMood(25);
        }
    }

    public int needEat
    {
        get { return m_needEat; }
    }

    public int needPoop
    {
        get { return m_needPoop; }
    }

    public int needStroking
    {
        get { return m_needStroking; }
    }

    public int needPlay
    {
        get { return m_needPlay; }
    }

    public float mood
    {
        get { return m_mood; }
    }

    public int healEffect
    {
        get { return m_healEffect; }
    }

    /// <summary>
    /// Clamps mood to 100 at the top. Reaching 0 calls Die, which stops Dog.Update and with it any
    /// further ticks of this object.
    /// </summary>
    private void AddMood(float val)
    {
        m_mood += val;
        if (m_mood > 100)
        {
            m_mood = 100;
        }
        if (m_mood <= 0)
        {
            m_mood = 0;
            Dog.instance.Die();
        }
    }

    private void UpdateNeedPoop()
    {
        // Resets the need directly instead of through AddNeedPoop, so the poop icon keeps its last
        // state until the next AddNeedPoop call.
        if (m_needPoop == 100 && Dog.instance.IsOnFloor())
        {
            Dog.instance.Poop();
            m_needPoop = 0;
        }
    }
}
