using UnityEngine;

public class leavesScript : MonoBehaviour {

    private  float moveSpeed = 2f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (GameObject.Find("QuitMenu").GetComponent<Canvas>().enabled)
        {
            // The leaves only move on the quit menu, dropping until they reach y 7.6.
            if (transform.position.y > 7.6f)
            {
                transform.Translate(Vector3.down * Time.deltaTime * moveSpeed);
            }
        }
    }
}
