/*
 * Shows two arrow hints once both the quit and start menus are hidden, pulses their size, and
 * schedules the whole object for removal three seconds later; Start keeps them hidden until then.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour {

    private float scaleSpeed = 0.5f;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject Arrow;

	// Use this for initialization
	void Start () {
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        Arrow.GetComponent<Canvas>().enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
        if(!GameObject.Find("QuitMenu").GetComponent<Canvas>().enabled &&
          !GameObject.Find("StartMenu").GetComponent<Canvas>().enabled)
        {
            ARROW();
        }
    }

    private void ARROW()
    {
        Arrow.GetComponent<Canvas>().enabled = true;
        leftArrow.SetActive(true);
        rightArrow.SetActive(true);
        // PingPong(Time.time * 0.5, 0.2) rises from 0 to 0.2 over 0.4 seconds and back, so the
        // scale swings between 1 and 1.2; at 0.5 seconds it gives 0.15, a scale of 1.15.
        leftArrow.transform.localScale = new Vector3(1 + Mathf.PingPong(Time.time * scaleSpeed, 0.2f), 1 + Mathf.PingPong(Time.time * scaleSpeed, 0.2f), 0);
        rightArrow.transform.localScale = new Vector3(1 + Mathf.PingPong(Time.time * scaleSpeed, 0.2f), 1 + Mathf.PingPong(Time.time * scaleSpeed, 0.2f), 0);
        Destroy(gameObject,3);
    }
}
