/*
 * A persistent singleton that stores level progress and the vibration setting in PlayerPrefs. On
 * first wake it loads the scene after the last passed level. When config loads, it pushes the
 * interstitial interval into AdManager. It quits on the Cancel button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationController : MonoBehaviour
{
    public static ApplicationController instance;

    /// <summary>
    /// -1 means no level has been passed yet. The scene loaded is lastPassedLevel + 1, so after
    /// passing level 3 the game opens build index 4.
    /// </summary>
    public int lastPassedLevel
    {
        get
        {
            return PlayerPrefs.GetInt("lastPassedLevel", -1);
        }

        set
        {
            PlayerPrefs.SetInt("lastPassedLevel", value);
        }
    }

    public bool vibrationEnabled
    {
        get
        {
            // Defaults to enabled when the key has never been saved.
            return PlayerPrefs.GetInt("vibrationEnabled", 1) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("vibrationEnabled", value? 1:0);
        }
    }

    private void Awake()
    {
        if (instance == null)
            DontDestroyOnLoad(this);
        else
        {
            Destroy(this);
            return;
        }

        instance = this;

        if (lastPassedLevel == -1)
            SceneManager.LoadScene(0);//0'nolu index menu seviyesi
        else
            SceneManager.LoadScene(lastPassedLevel + 1);//son oynanan seviyenin bir ustune geciyor
        // Only the surviving instance subscribes, and ConfigManager.instance must already exist at
        // this point.
        ConfigManager.instance.OnConfigLoaded += ApplyConfigData;
    }

    void ApplyConfigData(ConfigData data)
    {
        AdManager.instance.interstitialInterval = data.interstitialMinInterval;
    }

    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
            Application.Quit();
    }
}
