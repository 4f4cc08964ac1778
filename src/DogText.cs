/*
 * Shows one of three bark captions, chosen at random each time the object is enabled, drawn on the
 * "player" sorting layer at order 2.
 */
using UnityEngine;

public class DogText : MonoBehaviour {

    string[] m_texts = new string[] { "WOOOOF!!!", "MUCH DAMAGE!", "VERY PAIN!" };
    // Use this for initialization
    void Start () {
        GetComponent<Renderer>().sortingLayerName = "player";
        GetComponent<Renderer>().sortingOrder = 2;
    }

    private void OnEnable()
    {
        int num = Random.Range(0, m_texts.Length);
        GetComponent<TextMesh>().text = m_texts[num];
    }
}
