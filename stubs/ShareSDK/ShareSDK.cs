// Stand-in for the ShareSDK Unity plug-in (the share service is not here): a share succeeds when the image file exists.
using System.Collections;
using System.IO;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
        Success,
        Fail,
    }

    public delegate void ShareResultEvent(ResponseState state);

    public class ShareSDK
    {
        public static string callbackObjectName;

        public static void setCallbackObjectName(string name)
        {
            callbackObjectName = name;
        }

        // content["image"] is the path of the image to share
        public static void shareContent(Hashtable content, ShareResultEvent resultHandler)
        {
            string image = content["image"] as string;
            resultHandler(image != null && File.Exists(image) ? ResponseState.Success : ResponseState.Fail);
        }
    }
}
