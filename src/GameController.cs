/*
 * Runs one level. Start points the camera at the character, shows the banner, logs the start and
 * sets the character moving. The fail, continue and pass handlers then drive the character,
 * camera, ads and analytics. The continued flag is set only after a watched rewarded video and is
 * reported when the level is passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public CharacterController character;
    int level;
    /// <summary>
    /// Once set, this stays true for the rest of the scene.
    /// </summary>
    bool continued;

    void Awake()
    {
        instance = this;
        // The level number is the scene's build index; scene 0 is the menu.
        level = SceneManager.GetActiveScene().buildIndex;
    }

    void Start()
    {
        CameraController.instance.SetTarget(character.transform);
        AdManager.instance.ShowBanner(true);
        AnalyticsController.instance.LogGameStarted(level);
        character.StartMoving();
    }

    public void LevelFailed()
    {
        character.Fail();
        CameraController.instance.Shake();
        AnalyticsController.instance.LogGameFailed(level, character.progress);
    }

    /// <summary>
    /// The fail screen's continue button: the character comes back only once the rewarded video
    /// has been watched.
    /// </summary>
    public void Continue()
    {
        AdManager.instance.ShowRewardedVideo(watched =>
        {
            if (watched)
            {
                AnalyticsController.instance.LogGameContinued(level, character.progress);
                character.ResetAndContinue();
                continued = true;
            }
        });
    }

    public void LevelPassed()
    {
        character.Celebrate();
        ApplicationController.instance.lastPassedLevel = level;
        AnalyticsController.instance.LogLevelPassed(level, continued);
        // AdManager drops this call if the last interstitial was less than interstitialInterval
        // seconds ago.
        AdManager.instance.ShowInterstitial();
    }

    public void OnItemCollected()
    {
        if (ApplicationController.instance.vibrationEnabled)
        {
            Handheld.Vibrate();
        }
    }
}
