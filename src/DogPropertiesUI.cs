/*
 * Shows the dog's needs and mood as scaled bars and icons, and exposes a static instance that
 * other code can reach. Start caches the dog and the four bar children, then hides everything.
 * Update rescales the bars every frame from the dog's values. ShowIcon puts a need's alert icon on
 * or off screen, or toggles its plain icon, and records which needs are alerting. ShowProperties
 * and HideProperties toggle the bars, plus the plain icons of needs that are not alerting.
 */
using UnityEngine;

public class DogPropertiesUI : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so instance returns null until this component has started.
    /// </summary>
    static DogPropertiesUI m_instance = null;

    [SerializeField]
    GameObject m_bars;
    [SerializeField]
    GameObject m_icons;

    [Space(10.0f)]
    [SerializeField]
    GameObject m_needEat;
    [SerializeField]
    GameObject m_needPoop;
    [SerializeField]
    GameObject m_needStroking;
    [SerializeField]
    GameObject m_needPlay;

    [Space(10.0f)]
    [SerializeField]
    GameObject m_iconEat;
    [SerializeField]
    GameObject m_iconPoop;
    [SerializeField]
    GameObject m_iconStroking;
    [SerializeField]
    GameObject m_iconPlay;

    [Space(10.0f)]
    [SerializeField]
    GameObject m_iconEatBlinking;
    [SerializeField]
    GameObject m_iconPoopBlinking;
    [SerializeField]
    GameObject m_iconStrokingBlinking;
    [SerializeField]
    GameObject m_iconPlayBlinking;
    [SerializeField]
    GameObject m_iconRayBlinking;

    [Space(10.0f)]
    [SerializeField]
    GameObject m_moodBar;

    /// <summary>
    /// These flags record which needs currently show their alert icon; ShowIcons leaves the plain
    /// icon of those needs untouched.
    /// </summary>
    bool m_eatBlinking = false;
    bool m_poopBlinking = false;
    bool m_strokingBlinking = false;
    bool m_playBlinking = false;

    /// <summary>
    /// The "bar" children, found in Start and rescaled every frame.
    /// </summary>
    GameObject m_needEatBar;
    GameObject m_needPoopBar;
    GameObject m_needStrokingBar;
    GameObject m_needPlayBar;

    Dog m_dog;
    Player m_player;
    bool m_isPropertiesShowing = false;

    public static DogPropertiesUI instance
    {
        get
        {
            return m_instance;
        }
    }


    void Start()
    {
        m_instance = this;
        // The dog and player singletons are read once and cached, so they must exist before this
        // Start runs.
        m_dog = Dog.instance;
        m_player = Player.instance;

        // Each need object needs a direct child named "bar"; otherwise Find returns null and
        // .gameObject throws.
        m_needEatBar = m_needEat.transform.Find("bar").gameObject;
        m_needPoopBar = m_needPoop.transform.Find("bar").gameObject;
        m_needStrokingBar = m_needStroking.transform.Find("bar").gameObject;
        m_needPlayBar = m_needPlay.transform.Find("bar").gameObject;

        // The component starts with its bars and plain icons hidden.
        HideProperties();
    }

    void Update()
    {
        // Need values are taken as 0 to 100. The eat, stroking and play bars shrink as the need
        // grows: needEat 25 gives an x scale of 0.75.
        m_needEatBar.transform.localScale = new Vector3((1.0f - m_dog.needEat / 100.0f), 1.0f, 1.0f);
        // The poop bar is not inverted: needPoop 25 gives 0.25.
        m_needPoopBar.transform.localScale = new Vector3((m_dog.needPoop / 100.0f), 1.0f, 1.0f);
        m_needStrokingBar.transform.localScale = new Vector3((1.0f - m_dog.needStroking / 100.0f), 1.0f, 1.0f);
        m_needPlayBar.transform.localScale = new Vector3((1.0f - m_dog.needPlay / 100.0f), 1.0f, 1.0f);
        // Mood maps directly, so mood 40 gives 0.4.
        m_moodBar.transform.localScale = new Vector3(m_dog.mood / 100.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// The blinking form moves the icon on screen at y 0 or off screen at y -500; the plain form
    /// shows or hides the plain icon.
    /// </summary>
    public void ShowIcon(DogAnimType type, bool val, bool isBlink = true)
    {
        // Each need case sets its blinking flag only in the blink form. RAY keeps no flag, and its
        // plain form does nothing.
        switch (type)
        {
            case DogAnimType.POOP:
                if(isBlink)
                {
                    m_poopBlinking = val;
                    // anchoredPosition returns a Vector2 copy, so the edited copy must be written
                    // back below for the move to take effect.
                    Vector2 iconPos = m_iconPoopBlinking.GetComponent<RectTransform>().anchoredPosition;
                    if (val)
                    {
                        iconPos.y = 0.0f;
                    }
                    else
                    {
                        iconPos.y = -500.0f;
                    }
                    m_iconPoopBlinking.GetComponent<RectTransform>().anchoredPosition = iconPos;
                }
                else
                {
                    // The plain form toggles the icon's active state instead of moving it.
                    m_iconPoop.SetActive(val);
                }
                break;
            case DogAnimType.PLAY:
                if (isBlink)
                {
                    m_playBlinking = val;
                    Vector2 iconPos = m_iconPlayBlinking.GetComponent<RectTransform>().anchoredPosition;
                    if (val)
                    {
                        iconPos.y = 0.0f;
                    }
                    else
                    {
                        iconPos.y = -500.0f;
                    }
                    m_iconPlayBlinking.GetComponent<RectTransform>().anchoredPosition = iconPos;
                }
                else
                {
                    m_iconPlay.SetActive(val);
                }
                break;
            case DogAnimType.EAT:
                if (isBlink)
                {
                    m_eatBlinking = val;
                    Vector2 iconPos = m_iconEatBlinking.GetComponent<RectTransform>().anchoredPosition;
                    if (val)
                    {
                        iconPos.y = 0.0f;
                    }
                    else
                    {
                        iconPos.y = -500.0f;
                    }
                    m_iconEatBlinking.GetComponent<RectTransform>().anchoredPosition = iconPos;
                }
                else
                {
                    m_iconEat.SetActive(val);
                }
                break;
            case DogAnimType.STROKING:
                if (isBlink)
                {
                    m_strokingBlinking = val;
                    Vector2 iconPos = m_iconStrokingBlinking.GetComponent<RectTransform>().anchoredPosition;
                    if (val)
                    {
                        iconPos.y = 0.0f;
                    }
                    else
                    {
                        iconPos.y = -500.0f;
                    }
                    m_iconStrokingBlinking.GetComponent<RectTransform>().anchoredPosition = iconPos;
                }
                else
                {
                    m_iconStroking.SetActive(val);
                }
                break;
            case DogAnimType.RAY:
                if (isBlink)
                {
                    // RAY moves its icon like the others but touches no blinking flag, so it has
                    // no effect on ShowIcons.
                    Vector2 iconPos = m_iconRayBlinking.GetComponent<RectTransform>().anchoredPosition;
                    if (val)
                    {
                        iconPos.y = 0.0f;
                    }
                    else
                    {
                        iconPos.y = -500.0f;
                    }
                    m_iconRayBlinking.GetComponent<RectTransform>().anchoredPosition = iconPos;
                }
                else
                {

                }
                break;
        }
    }

    void ShowBars(bool val)
    {
        m_bars.SetActive(val);
    }

    /// <summary>
    /// Covers only EAT, PLAY, POOP and STROKING. A need whose alert icon is up keeps its plain icon
    /// as it was.
    /// </summary>
    void ShowIcons(bool val)
    {
        if (!m_eatBlinking)
        {
            ShowIcon(DogAnimType.EAT, val, false);
        }
        if (!m_playBlinking)
        {
            ShowIcon(DogAnimType.PLAY, val, false);
        }
        if (!m_poopBlinking)
        {
            ShowIcon(DogAnimType.POOP, val, false);
        }
        if (!m_strokingBlinking)
        {
            ShowIcon(DogAnimType.STROKING, val, false);
        }
    }

    /// <summary>
    /// Hides the bars and the plain icons of needs that are not alerting.
    /// </summary>
    public void HideProperties()
    {
        m_isPropertiesShowing = false;
        ShowBars(false);
        ShowIcons(false);
    }

    /// <summary>
    /// Shows the bars and the plain icons of needs that are not alerting, so a need that is already
    /// alerting does not also get its plain icon.
    /// </summary>
    public void ShowProperties()
    {
        m_isPropertiesShowing = true;
        ShowBars(true);
        ShowIcons(true);
    }
}
