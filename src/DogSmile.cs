/*
 * Every frame, shows exactly one of five face objects, chosen by the dog's mood.
 */
using UnityEngine;
using System.Collections.Generic;

public class DogSmile : MonoBehaviour
{

    List<GameObject> m_smiles = new List<GameObject>();

    void Start()
    {
        // Children "0" to "4" are stored in order, so each index matches its child's name; index 0
        // is used for the highest mood.
        m_smiles.Add(transform.Find("0").gameObject);
        m_smiles.Add(transform.Find("1").gameObject);
        m_smiles.Add(transform.Find("2").gameObject);
        m_smiles.Add(transform.Find("3").gameObject);
        m_smiles.Add(transform.Find("4").gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        float mood = Dog.instance.mood;
        // All faces are hidden first, so only one is active after the check. Bands are 20 wide:
        // mood 45 picks index 2, and 80 or more picks index 0.
        m_smiles.ForEach(x => { x.SetActive(false); });
        if (mood < 20.0f)
        {
            m_smiles[4].SetActive(true);
        }
        else if (mood < 40.0f)
        {
            m_smiles[3].SetActive(true);
        }
        else if (mood < 60.0f)
        {
            m_smiles[2].SetActive(true);
        }
        else if (mood < 80.0f)
        {
            m_smiles[1].SetActive(true);
        }
        else
        {
            m_smiles[0].SetActive(true);
        }
    }
}
