using UnityEngine;

namespace SocialPlatforms
{
    /// <summary>
    /// Where the promoted apps' bundled icons are.
    /// </summary>
    public class Extend_AppsConfig
    {
        /// <summary>
        /// The icons' folder under streamingAssetsPath; a run can point it elsewhere.
        /// </summary>
        public static string iconPrefabPath = Application.streamingAssetsPath + "/AppIcons";
    }
}
