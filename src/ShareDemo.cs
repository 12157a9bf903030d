/*
 * Shares a screenshot and the current score to WeChat through ShareSDK. Start takes the ShareSDK
 * component on the same object and registers the result handler, so Capture must run after Start;
 * Capture builds the content, saves the screenshot and opens the platform list, and the handler
 * later logs the outcome.
 */
using System.Collections;
using UnityEngine;
using cn.sharesdk.unity3d;


public class ShareDemo : MonoBehaviour {
    private ShareSDK ssdk;
    private int shareScore;
    // Use this for initialization
    void Start()
    {
        ssdk = this.gameObject.GetComponent<ShareSDK>();
        ssdk.shareHandler = OnShareResultHandler;
    }

    public void Capture()
    {
        ShareContent content = new ShareContent();
        shareScore=GameObject.Find("GameController").GetComponent<GameController>().score;
        // The three ranges cover all of [0, 1], so exactly one text is set, each with about a
        // third of the chance.
        float randomValue = Random.value;
        if (randomValue < 0.33f)
        {
            content.SetText(shareScore + "分！哈哈哈，来超越我吧！\n游戏下载地址：http://a.app.qq.com/o/simple.jsp?pkgname=com.DALTEREL.MonkeyAndCoconut");
        }
        if (randomValue >= 0.33f && randomValue < 0.66f)
        {
            content.SetText(shareScore + "分！我使出了洪荒之力啊！还有谁？！\n游戏下载地址：http://a.app.qq.com/o/simple.jsp?pkgname=com.DALTEREL.MonkeyAndCoconut");
        }
        if (randomValue >= 0.66f)
        {
            content.SetText(shareScore + "分！先给自己定个小目标，赚个一个亿！\n游戏下载地址：http://a.app.qq.com/o/simple.jsp?pkgname=com.DALTEREL.MonkeyAndCoconut");
        }
        content.SetShareType(ContentType.Image);

        //截屏 图片打印截图地址
        Application.CaptureScreenshot("Shot4Share.png");
        // The image path joins the persistent data folder with the file name given to the capture
        // above.
        content.SetImagePath(Application.persistentDataPath + "/Shot4Share.png");

        PlatformType[] arr = new PlatformType[2];
        arr[0] = PlatformType.WeChatMoments; //分享平台数组，可以设置多个
        arr[1] = PlatformType.WeChat; 

        // Only the two WeChat targets in arr are offered, with the list placed at 100, 100.
        ssdk.ShowPlatformList(arr, content, 100, 100);
    }

    //处理分享回调方法
    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! error code = " + result["error_code"] +
                    "; error msg = " + result["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }
}
