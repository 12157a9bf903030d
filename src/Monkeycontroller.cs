/*
 * Moves the player between two fixed climbing spots by horizontal swipe or arrow key while no menu
 * is showing, and ends the round when it touches an object tagged Coconut. The swipe logic runs as
 * a small state machine across frames: a press records the start point, each frame measures the
 * drag, and the first drag past the threshold triggers one move. On a hit the quit menu is
 * enabled, which stops the scripts that check it, and physics takes over the body until it is
 * destroyed below a height of -20.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Monkeycontroller : MonoBehaviour {

    public GameObject effect;
    public AudioSource end;
    public AudioSource climb;
    public AudioSource climb2;

    /// <summary>
    /// Screen.width is read in Start; the swipe threshold is 5% of the screen width, e.g. 54
    /// pixels on a 1080-pixel-wide screen.
    /// </summary>
    private float fingerActionSensitivity = 0f;

    private  float fingerBeginX = 0f;
    private  float fingerBeginY = 0f;
    private  float fingerCurrentX = 0f;
    private  float fingerCurrentY = 0f;
    private  float fingerSegmentX = 0f;
    private  float fingerSegmentY = 0f;
    /// <summary>
    /// Takes FINGER_STATE_NULL, FINGER_STATE_TOUCH or FINGER_STATE_ADD; ADD blocks further moves
    /// until the button is released.
    /// </summary>
    private  int fingerTouchState = 0;
    private  int FINGER_STATE_NULL = 0;
    private  int FINGER_STATE_TOUCH = 1;
    private  int FINGER_STATE_ADD = 2;
    // Use this for initialization
    void Start () {

        // Sounds and arm animations stay off until monkeymove first runs, which turns them on
        // again every frame during play.
        end.enabled = false;
        climb.enabled = false;
        climb2.enabled = false;
        GameObject.Find("marm").GetComponent<Animator>().enabled = false;
        GameObject.Find("marm (1)").GetComponent<Animator>().enabled = false;

        fingerActionSensitivity = Screen.width * 0.05f;

        fingerBeginX = 0f;
        fingerBeginY = 0f;
        fingerCurrentX = 0f;
        fingerCurrentY = 0f;
        fingerSegmentX = 0f;
        fingerSegmentY = 0f;
        fingerTouchState = FINGER_STATE_NULL;
    }
	
	// Update is called once per frame
	void Update () {
        if (!GameObject.Find("QuitMenu").GetComponent<Canvas>().enabled &&
          !GameObject.Find("StartMenu").GetComponent<Canvas>().enabled&&
          !GameObject.Find("PausedCanvas").GetComponent<Canvas>().enabled)
        {
            monkeymove();
        }
        // Checked outside the menu gate so a body falling after a hit is still removed.
        if (this.transform.position.y < -20f)
        {
            Destroy(this.gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Coconut")
        {
            ShowAd();
            GameObject obj = Instantiate(effect, transform.position, effect.transform.rotation);
            obj.transform.parent = gameObject.transform;
            // The effect is parented to the player so it follows the fall, and lasts one second.
            Destroy(obj, 1f);
            GameObject.Find("CocoCanvas").GetComponent<Canvas>().enabled = false;
            GameObject.Find("QuitMenu").GetComponent<Canvas>().enabled = true;
            climb.enabled = false;
            end.enabled = true;
            GameObject.Find("marm").GetComponent<Animator>().enabled = false;
            GameObject.Find("marm (1)").GetComponent<Animator>().enabled = false;
            // Turning kinematic off hands the body to physics, so forces such as gravity move it.
            this.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }
    /// <summary>
    /// 显示广告的函数
    /// </summary>
    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
    
    void monkeymove() {
        climb.enabled = true;
        climb2.enabled = true;
        GameObject.Find("marm").GetComponent<Animator>().enabled = true;
        GameObject.Find("marm (1)").GetComponent<Animator>().enabled = true;
        // A press is taken only from the idle state, so holding the button after a move does not
        // start a new swipe.
        if (Input.GetKeyDown(KeyCode.Mouse0) && fingerTouchState == FINGER_STATE_NULL)
        {
            fingerTouchState = FINGER_STATE_TOUCH;
            // 获取触摸初始点
            fingerBeginX = Input.mousePosition.x;
            fingerBeginY = Input.mousePosition.y;
        }
        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            //获取手指结束滑动的点
            fingerCurrentX = Input.mousePosition.x;
            fingerCurrentY = Input.mousePosition.y;

            fingerSegmentX = fingerCurrentX - fingerBeginX; // 滑动的距离;
            fingerSegmentY = fingerCurrentY - fingerBeginY; // 滑动的距离;
        }


        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            //通过滑动的距离是否超出值
            float fingerActionDistance = fingerSegmentX * fingerSegmentX + fingerSegmentY * fingerSegmentY;

            // Squared lengths are compared to avoid a square root: on a 1080-pixel screen a drag
            // of (40, 40) gives 3200, above 54 squared, 2916.
            if (fingerActionDistance > fingerActionSensitivity * fingerActionSensitivity)
            {
                // 增加吃滑动动作;
                toAddFingerAction();
            }
        }
        // 判断抬起动作
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            // 设置处理抬起触摸状态;
            fingerTouchState = FINGER_STATE_NULL;
        }

        // Arrow keys snap to the same two positions as swipes; a negative x scale mirrors the
        // sprite horizontally.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            this.transform.position = new Vector3(-2.18f, -1.4f, 0);
            this.transform.localScale = new Vector3(-1f, 1f, 1f);
           climb2.Play();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            this.transform.position = new Vector3(2.18f, -1.4f, 0);
            this.transform.localScale = new Vector3(1f, 1f, 1f);
           climb2.Play();
        }
    }

    /// <summary>
    /// Runs once per press: it sets the ADD state, keeps only the larger axis of the drag, and acts
    /// on left or right while up and down only log. Ties go vertical, so a (40, 40) drag is read as
    /// up.
    /// </summary>
    void toAddFingerAction()
    {
        fingerTouchState = FINGER_STATE_ADD;
       

        // 将滑动值转化成上下左右，经过转化fingerSegmentX或fingerSegmentY等于0;
        if (Mathf.Abs(fingerSegmentX) > Mathf.Abs(fingerSegmentY))
        {
            fingerSegmentY = 0f;

        }
        else
        {
            fingerSegmentX = 0f;

        }

        // 判断上下滑动还是左右滑动;
        if (fingerSegmentX == 0f)
        {
            // 当前为上下滑动;
            if (fingerSegmentY > 0f)
            {
                // 上滑
                Debug.Log("up");
            }
            else
            {
                // 下滑
                Debug.Log("down");
            }
        }
        else if (fingerSegmentY == 0f)
        {
            // 当前为左右滑动;
            if (fingerSegmentX > 0f)
            {
                // 右滑
                this.transform.position = new Vector3(2.18f, -1.4f, 0);
                this.transform.localScale = new Vector3(1f, 1f, 1f);
                climb2.Play();
         

            }
            else
            {
                // 左滑
                this.transform.position = new Vector3(-2.18f, -1.4f, 0);
                this.transform.localScale = new Vector3(-1f, 1f, 1f);
                climb2.Play();
                
            }
        }
    }

    
}
