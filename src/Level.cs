/*
 * Tracks the level's enemies and doors and keeps the enemies-left label current. Doors are kept
 * ordered by x. Each enemy or door change recounts the enemies left of the first door and opens
 * that door when none remain, except during the first frames after load. It also spawns blood
 * effects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public GameObject m_bloodFx;

    private List<AliveObject> m_enemies = new List<AliveObject>();
    private List<Door> m_doors = new List<Door>();

    private bool m_inInit = true;
    /// <summary>
    /// Update counts this down, and m_inInit turns false on the 11th Update, so enemy changes
    /// before then never open a door.
    /// </summary>
    private int m_counter = 10;

	// Use this for initialization
	void Start () {

        GameObject.Find("boss_particles_for_shield").GetComponent<ParticleSystem>().Stop();

        if (GameObject.Find("MusicControl"))
        {
            GameObject.Find("MusicControl").GetComponent<CombatMusicControl>().CombatMusic();    
        }
	}
	
	// Update is called once per frame
	void Update () {

        m_counter--;
        if(m_counter < 0)
        {
            m_inInit = false;
        }
	}

    public void RecalcEnemiesLeft()
    {
        int count = 0;


        // With no doors the count stays 0, so the label shows ENEMIES LEFT: 0.
        if(m_doors.Count > 0)
        {
            //list is sorted;

            foreach(var enemy in m_enemies)
            {
                if(enemy.transform.position.x < m_doors[0].transform.position.x)
                {
                    count++;
                }
            }

            if(count == 0 && !m_inInit)
            {
                m_doors[0].Open();
            }
        }



        var ui = GameObject.Find("UI");
        ui.transform.Find("enemies_left").GetComponent<Text>().text = "ENEMIES LEFT: " + count;
    }

    public void AddEnemy(AliveObject enemy)
    {
        m_enemies.Add(enemy);


        RecalcEnemiesLeft();
    }

    public void RemoveEnemy(AliveObject enemy)
    {
        m_enemies.Remove(enemy);

        RecalcEnemiesLeft();
    }

    public void AddDoor(Door door)
    {
        bool added = false;

        // The new door is inserted before the first door with a larger x, keeping the list
        // ascending; e.g. doors at 5 and 20 plus a new one at 12 give 5, 12, 20. A door with an
        // equal x goes after the existing ones.
        for(int i = 0; i < m_doors.Count; ++i)
        {
            if(m_doors[i].transform.position.x > door.transform.position.x)
            {
                added = true;
                m_doors.Insert(i, door);
                break;
            }
        }

        if(!added)
        {
            m_doors.Add(door);
        }
    }

    public void RemoveDoor(Door door)
    {
        m_doors.Remove(door);

        RecalcEnemiesLeft();
    }

    public void CreateBloodFX(Vector3 pos)
    {
        var bloodFx = Instantiate(m_bloodFx);
        bloodFx.transform.position = pos;
    }

}
