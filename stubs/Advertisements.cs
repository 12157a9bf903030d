// Stand-in for the Unity Ads service (UnityEngine.Advertisements): an ad is always ready, and
// showing one prints a line where it would play.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show() => Debug.Log("[ad stand-in] an ad is shown here");
    }
}
