/*
 * Scrolls this object down at five units per second while the quit and start menus are hidden,
 * jumping back to (0, -5, 0) after passing -20 so it loops.
 */
using UnityEngine;

public class TreeController : MonoBehaviour {

    private float moveSpeed = 5f;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (!GameObject.Find("QuitMenu").GetComponent<Canvas>().enabled &&
          !GameObject.Find("StartMenu").GetComponent<Canvas>().enabled)
        {
            if (transform.position.y > -20f)
        {
            transform.Translate(Vector3.down * Time.deltaTime * moveSpeed);
        }
        else
        {
            transform.position = new Vector3(0, -5f, 0);
        }
        }
    }
}
