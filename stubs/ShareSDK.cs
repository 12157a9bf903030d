// Stand-in for the ShareSDK share service (cn.sharesdk.unity3d): there is no share client here.
// ShowPlatformList prints what would be shared and answers as a user who shared it on the first
// platform offered.
using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat, WeChatMoments }
    public enum ResponseState { Success, Fail, Cancel }
    public enum ContentType { Image }

    public class ShareContent
    {
        internal readonly Hashtable fields = new Hashtable();

        public void SetText(string text) => fields["text"] = text;
        public void SetImagePath(string path) => fields["imagePath"] = path;
        public void SetShareType(ContentType type) => fields["type"] = type.ToString();
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
        public EventHandler shareHandler;
        int reqID;

        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            Debug.Log("[share stand-in] " + MiniJSON.jsonEncode(content.fields) + " offered on " + string.Join(", ", platforms));
            shareHandler(++reqID, ResponseState.Success, platforms[0], content.fields);
        }
    }

    public static class MiniJSON
    {
        // Chinese text stays readable in the JSON.
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string jsonEncode(object json) => JsonSerializer.Serialize(json, options);
    }
}
