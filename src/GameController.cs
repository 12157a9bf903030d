/*
 * Drops a ball from one of two sides at random intervals while the quit and start menus are
 * hidden, counting each drop as a point. A countdown runs in FixedUpdate; each time it expires,
 * the score picks the next interval range and stage label, a ball spawns ten units above this
 * object, and the best score is kept in PlayerPrefs under the key highest and shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    public GameObject ball;
    public Text scoreText;
    public Text highestText;
    public Text cocoText;
    public Text stageText;

    private GameObject newball;
    public int score;
    private float time=2f;
    public AudioSource coco;

	// Use this for initialization
	void Start () {
        coco.enabled = false;
        highestText.text = "最高纪录:" + PlayerPrefs.GetInt("highest");
    }
    private void FixedUpdate()
    {
        if (!GameObject.Find("QuitMenu").GetComponent<Canvas>().enabled &&
          !GameObject.Find("StartMenu").GetComponent<Canvas>().enabled)
        {
            COCO();
        }
    }

    void COCO() {

        GameObject.Find("CocoCanvas").GetComponent<Canvas>().enabled = true;
        // Time.deltaTime inside FixedUpdate gives the fixed step, so the first ball comes about
        // two seconds after play starts.
        time -= Time.deltaTime;
        if (time < 0)
        {
            // Tiers use the score before this drop and shorten the wait as it rises: at 16 the
            // next ball comes 0.6 to 1.1 seconds later and the stage reads 3; at 7 or below the
            // stage text is left as it is.
            if (score <= 7)
            {
                time = Random.Range(1f, 1.5f);
            }
            if (score > 7 && score <= 15)
            {
                time = Random.Range(0.8f, 1.3f);
                stageText.text = "关卡:2";
            }
            if (score > 15 && score <= 25)
            {
                time = Random.Range(0.6f, 1.1f);
                stageText.text = "关卡:3";
            }
            if (score > 25 && score <= 40)
            {
                time = Random.Range(0.4f, 0.9f);
                stageText.text = "关卡:4";
            }
            if (score > 40)
            {
                time = Random.Range(0.2f, 0.7f);
                stageText.text = "关卡:5";
            }
            int x = 3;
            float randomValue = Random.value;
            if (randomValue > 0.5f)
            {
                newball = Instantiate(ball, new Vector3(x, transform.position.y + 10, 0), Quaternion.identity);
                Destroy(newball, 5f);
                score = score + 1;
                scoreText.text = "分数：" + score;
                cocoText.text = "分数:" + score;

            }
            else if (randomValue <= 0.5f)
            {
                newball = Instantiate(ball, new Vector3(-x, transform.position.y + 10, 0), Quaternion.identity);
                Destroy(newball, 5f);
                score = score + 1;
                scoreText.text = "分数：" + score;
                cocoText.text = "分数:" + score;
            }
            if (score > PlayerPrefs.GetInt("highest"))
            {
                PlayerPrefs.SetInt("highest", score);
            }
            highestText.text = "最高纪录:" + PlayerPrefs.GetInt("highest");

        }
        
	
	}
}
