using UnityEngine;

public class Healthbar : MonoBehaviour
{
    bool shown = false;
    float fullScale = 0.16f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// The first call after creation or after Hide fires the "show" trigger. Values below 0 are
    /// clamped to 0. At half health the bar's scale is 0.5 and its x is -0.08, which keeps its left
    /// edge fixed.
    /// </summary>
    public void UpdateStat(int health, int maxHealth)
    {
        if (!shown)
        {
            shown = true;
            GetComponent<Animator>().SetTrigger("show");
        }

        float value = (float)health / maxHealth;
        if (value < 0)
            value = 0;

        transform.Find("bar").localScale = new Vector3(value, 1, 1);
        transform.Find("bar").localPosition = new Vector3(-fullScale + fullScale * value, 0, 0);
    }

    public void Hide()
    {
        // This only resets the flag so the next UpdateStat shows the bar again; it does not hide
        // anything itself.
        shown = false;
    }
}
