using UnityEngine;

/// <summary>
/// Holds a player reference set through Init; its trigger handlers currently do nothing.
/// </summary>
public class PlayerSideSensor : MonoBehaviour {

    private Player m_player ;

    public void Init(Player player)
    {
        m_player = player;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
    }
}
