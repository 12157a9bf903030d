using UnityEngine;

public class Birdmove : MonoBehaviour {

    private float moveSpeed = 3f;

	// Use this for initialization
	void Start () {
        transform.position = new Vector3(5.2f, 3, 0);
	}
	
	// Update is called once per frame
	void Update () {

        // On leaving the left edge at x -5.2 the bird wraps back to the right edge at a random
        // height.
        if(transform.position.x>-5.2f)
        {
            transform.Translate(Vector3.right * -moveSpeed * Time.deltaTime);
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound, so the new height is a
            // whole number from -5 to 4.
            transform.position = new Vector3(5.2f, Random.Range(-5, 5), 0);
        }
	}
}
