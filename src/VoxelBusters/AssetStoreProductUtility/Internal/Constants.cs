using UnityEngine;

namespace VoxelBusters.AssetStoreProductUtility.Internal
{
    /// <summary>
    /// Const strings are copied into calling code at compile time, so edits take effect only after
    /// callers rebuild.
    /// </summary>
    internal class Constants : MonoBehaviour
    {
        #region Constants

        internal const string   kCopyrights = "Copyright © 2015 Sample Studio Ltd. All rights reserved.";

        // Strings
        internal const string   kButtonSkipVersion              = "Skip";
        internal const string   kButtonDownloadFromAssetStore   = "Go To Asset Store";
        internal const string   kButtonDownloadFromOurServer    = "Download";

        #endregion
    }
}
