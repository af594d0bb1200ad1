/*
 * Wires the buttons of the main menu's extra panel when the scene starts and removes all of their
 * listeners on destroy. The achievements button takes the panel from GameManager on first use and
 * keeps it. Each time it enables and initialises AchievementManager, shows that panel and hides
 * the main menu. The two share buttons pass a fixed message and store link to
 * SocialManager.TryShare and differ only in the SocialType they send.
 */
using UnityEngine;
using UnityEngine.UI;

public class OthersMainMenu : MonoBehaviour
{

    public GameObject mainMenuPanel;
    private GameObject _achievementsPanel;
    public Button MoreGamesBtn;
    public Button Leaderboard;
    public Button Achievements;
    public Button Twitter;
    public Button Facebook;
    public Button Credits;

    void Start()
    {
        MoreGamesBtn.onClick.AddListener(delegate ()
        {
        });

        Leaderboard.onClick.AddListener(delegate ()
        {

        });

        Achievements.onClick.AddListener(delegate ()
        {
            // The panel is fetched only once; later clicks reuse the cached reference.
            if (_achievementsPanel == null)
            {
                _achievementsPanel = GameManager.Instance.AchievementObj;
            }

            // The manager is enabled and initialised before the panel becomes visible.
            AchievementManager.Instance.enabled = true;
            AchievementManager.Instance.Init();
            _achievementsPanel.SetActive(true);
            mainMenuPanel.SetActive(false);
        });




        Twitter.onClick.AddListener(delegate ()
        {
            SocialManager.Instance.TryShare(SocialType.TWITTER, "I'm playing the Close the Path [HD] App. for Android! I'm recommend it!:)", "https://play.google.com/store/apps/details?id=com.FrostweepGames.CloseThePathHD");
        });

        Facebook.onClick.AddListener(delegate ()
        {
            SocialManager.Instance.TryShare(SocialType.FB, "I'm playing the Close the Path [HD] App. for Android! I'm recommend it!:)", "https://play.google.com/store/apps/details?id=com.FrostweepGames.CloseThePathHD");
        });

        Credits.onClick.AddListener(delegate ()
        {

        });
    }

    private void OnDestroy()
    {
        MoreGamesBtn.onClick.RemoveAllListeners();
        Leaderboard.onClick.RemoveAllListeners();
        Achievements.onClick.RemoveAllListeners();
        Twitter.onClick.RemoveAllListeners();
        Facebook.onClick.RemoveAllListeners();
        Credits.onClick.RemoveAllListeners();
    }
}
