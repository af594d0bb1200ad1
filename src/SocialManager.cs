/*
 * Keeps one SocialManager reachable through Instance and opens the native sharing view for
 * Facebook or Twitter with a message, a link and a screenshot.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class SocialManager : MonoBehaviour {

    public static SocialManager Instance
    {
        get;
        private set;
    }

	void Awake()
    {
        // Another object named SocialManager whose component is not this one means a copy already
        // exists, so this GameObject is destroyed; otherwise this becomes Instance.
        GameObject go = GameObject.Find("SocialManager");
        if (go != null)
        {
            if (go.GetComponent<SocialManager>() != this)
            {
                Destroy(this.gameObject);
                return;
            }
        }

        Instance = this;
    }

    public bool TryShare(SocialType type, string message, string url)
    {
        // Any other SocialType value opens nothing.
        switch (type)
        {
            case SocialType.FB:
                FBShareComposer sharer = new FBShareComposer();
                sharer.Text = message;
                sharer.URL = url;

                sharer.AttachScreenShot();

                // FinishedSharing receives the outcome and only logs it.
                NPBinding.Sharing.ShowView(sharer, FinishedSharing);
                break;

            case SocialType.TWITTER:
                TwitterShareComposer tSharer = new TwitterShareComposer();
                tSharer.Text = message;
                tSharer.URL = url;

                tSharer.AttachScreenShot();

                NPBinding.Sharing.ShowView(tSharer, FinishedSharing);

                break;

            default:

                break;
        }

        return false;
    }

    void FinishedSharing(eShareResult _result)
    {
        Debug.Log("Sharing Complete");
    }
}
