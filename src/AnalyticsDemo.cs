/*
 * Clears saved preferences, registers five A/B tests with a 50% share through the analytics
 * builder and logs the group each one gets. It then draws buttons that set user properties, log
 * events and clear preferences, and shows the advertising ID that arrives through a static event.
 */
using System.Collections.Generic;
using Garnodor.Analytics;
using UnityEngine;

public class AnalyticsDemo : MonoBehaviour
{
    
    string idfa = "";
    private void Start()
    {
        // Deleting all prefs also removes the stored "abr_" draws, so every launch gives the tests
        // new random numbers and possibly new groups.
        PlayerPrefs.DeleteAll();
        Debug.Log("start");
        var a1 = new ABTest(0.5f, "a", 1);
        var a2 = new ABTest(0.5f, "b", 1);
        var a3 = new ABTest(0.5f, "c", 1);
        var a4 = new ABTest(0.5f, "d", 1);
        var a5 = new ABTest(0.5f, "e", 1);
        var buttonGroup = new ABTest(1.0f, "buttonText", 2);

        Analytics.Builder.SetLogLevel(LogLevel.DEBUG).SetAbTests(new List<ABTest> {
            a1, a2, a3, a4, a5,
        }).Build();

        Debug.Log(Analytics.GetGroupForABTest("a"));
        Debug.Log(Analytics.GetGroupForABTest("b"));
        Debug.Log(Analytics.GetGroupForABTest("c"));
        Debug.Log(Analytics.GetGroupForABTest("d"));
        Debug.Log(Analytics.GetGroupForABTest("e"));
    }
    

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling this
        // component while it is disabled.
        Analytics.AdvertisingIDReceived += Analytics_AdvertisingIDReceived;
    }

    void OnDisable()
    {
        Analytics.AdvertisingIDReceived -= Analytics_AdvertisingIDReceived;
    }

    void Analytics_AdvertisingIDReceived(string advertisingID)
    {
        // A null ID is ignored, so the label keeps its previous value.
        if (advertisingID != null)
        {
            Debug.Log("Advertising ID Received: " + advertisingID);
            idfa = advertisingID;
        }
    }
    
    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 20, 150, 30), "SetUserProperty"))
        {
            Analytics.SetUserProperty("a", 430003.333);
            Analytics.SetUserProperty("b", 64333333);
            Analytics.SetUserProperty("c", 41333333.0);
            Analytics.SetUserProperty("d", "saf");
        }
        if (GUI.Button(new Rect(10, 70, 150, 30), "Log Sample Event"))
        {
            Analytics.LogEvent("SampleEvent");
        }
        if (GUI.Button(new Rect(10, 120, 50, 30), "AB Grubu"))
        {
            Analytics.LogButton("demo", "abtestbutton");
        }
        if (GUI.Button(new Rect(10, 170, 150, 30), "DELETE PREFS"))
        {
            PlayerPrefs.DeleteAll();
        }
        GUI.Label(new Rect(10, 220, 150, 30), "IDFA: " + idfa);
    }
}
