using UnityEngine;

public class SkyContoller : MonoBehaviour {

    private  float moveSpeed = 5f;
	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
	void Update () {
        if (!GameObject.Find("QuitMenu").GetComponent<Canvas>().enabled &&
          !GameObject.Find("StartMenu").GetComponent<Canvas>().enabled){
        // The sky scrolls down once and stops at y -5.93.
        if (transform.position.y > -5.93f)
        {
            transform.Translate(Vector3.down  * Time.deltaTime* moveSpeed);
        }
        }
    }
}
