/*
 * Quits the application when Escape is pressed twice within two seconds, counting presses and
 * keeping the time of the first press of a pending pair.
 */
using UnityEngine;


public class DoubleClicEXIT : MonoBehaviour {

    public  int CiShu;           //记录点击次数
    public  float i1;         //用于存储第一次时间
    public  float i2;         //用于存储第二次时间
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CiShu++;
            //保存单击时的时间
            if (CiShu == 1)
            {
                i1 = Time.time;
            }
            //保存第二次单击时的时间
            if (CiShu == 2)
            {
                i2 = Time.time;
                //如果两次按键时间相差2秒以内，双击事件成功，直接退出
               
                    if ((i2 - i1) <= 2)
                    {
                        Application.Quit();
                    
                }
                //否则这次按键算作第一次
                else
                {
                    // A second press that comes too late starts a new pair: presses at 1.0 and 4.0
                    // seconds differ by 3, so 4.0 becomes the first time.
                    CiShu = 1;
                    i1 = i2;
                }
            }
        }
    }
    }
