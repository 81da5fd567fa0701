using UnityEngine;

namespace SocialPlatforms
{
    /// <summary>
    /// One promoted app: its icon's address, its package and its store page. Whether it is installed,
    /// and opening it, are asked of the Android side.
    /// </summary>
    [System.Serializable]
    public class Extend_App
    {
        public string icon;
        public string packageName;
        public string storeUrl;

        /// <summary>
        /// Always false off Android.
        /// </summary>
        public bool isInstalled
        {
            get
            {
                if (Application.platform != RuntimePlatform.Android)
                {
                    return false;
                }
                return new AndroidJavaClass(Const.Instance.JAVA_CLASS).CallStatic<bool>("jniIsAppInstalled", packageName);
            }
        }

        public void Open()
        {
            new AndroidJavaClass(Const.Instance.JAVA_CLASS).CallStatic("jniOpenApp", packageName);
        }

        public void GetFromStore()
        {
            Application.OpenURL(storeUrl);
        }
    }
}
