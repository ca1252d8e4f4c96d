/*
 * Starts the Adjust SDK when the scene starts and passes its two callbacks on to
 * AnalyticsController.instance. Attribution changes become a fixed eight-key string dictionary. A
 * deferred deep link's query string becomes a parsed name-value collection. The deep-link handoff
 * goes through UnityMainThreadDispatcher, while attribution data is handed over directly inside
 * the delegate. The deeplink field keeps the last received link, and CheckForDeeplink polls it.
 */
using com.adjust.sdk;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using UnityEngine;

public class AdjustHandler : MonoBehaviour
{

    string deeplink = "";
    void Start()
    {
        Debug.Log("adjust init");

        AdjustConfig adjustConfig = new AdjustConfig("YOUR_ADJUST_APP_TOKEN", AdjustEnvironment.Production);
        adjustConfig.setLogLevel(AdjustLogLevel.Verbose);
        // Both delegates are registered on the config before Adjust.start, so they are in place
        // when the SDK begins reporting.
        adjustConfig.setAttributionChangedDelegate(AttributionChangedDelegate, gameObject.name);
        adjustConfig.setDeferredDeeplinkDelegate(UserAcquiredThroughCampaign, gameObject.name);
        // Deferred deep links are not opened automatically; they only reach
        // UserAcquiredThroughCampaign.
        adjustConfig.setLaunchDeferredDeeplink(false);
        Adjust.start(adjustConfig);
        
    }

    /// <summary>
    /// Checks once per frame, at the end of the frame, and ends as soon as deeplink is non-empty;
    /// while it stays empty the coroutine keeps waiting.
    /// </summary>
    IEnumerator CheckForDeeplink()
    {
        while (true)
        {
            if (!deeplink.Equals(""))
            {
                
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void UserAcquiredThroughCampaign(string url)
    {
        deeplink = url;
        // The analytics call is queued to run on Unity's main thread. HttpUtility.ParseQueryString
        // strips the leading '?', so a query of '?a=1&b=2' yields keys a and b.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            AnalyticsController.instance.LogDeepLinkReceived(HttpUtility.ParseQueryString(new Uri(url).Query));
        });
    }

    void AttributionChangedDelegate(AdjustAttribution attribution)
    {
        Debug.Log("attr changed " + attribution.network + " ID: " + attribution);
        // Every key is pre-filled with an empty string, so LogAttributionData can index all eight
        // keys; a null or empty attribution field leaves that empty value in place.
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["adid"] = "";
        data["network"] = "";
        data["adgroup"] = "";
        data["campaign"] = "";
        data["creative"] = "";
        data["clickLabel"] = "";
        data["trackerName"] = "";
        data["trackerToken"] = "";

        if (!string.IsNullOrEmpty(attribution.adid))
        {
            data["adid"] = attribution.adid;
        }
        if (!string.IsNullOrEmpty(attribution.network))
        {
            data["network"] = attribution.network;
        }
        if (!string.IsNullOrEmpty(attribution.adgroup))
        {
            data["adgroup"] = attribution.adgroup;
        }
        if (!string.IsNullOrEmpty(attribution.campaign))
        {
            data["campaign"] = attribution.campaign;
        }
        if (!string.IsNullOrEmpty(attribution.creative))
        {
            data["creative"] = attribution.creative;
        }
        if (!string.IsNullOrEmpty(attribution.clickLabel))
        {
            data["clickLabel"] = attribution.clickLabel;
        }
        if (!string.IsNullOrEmpty(attribution.trackerName))
        {
            data["trackerName"] = attribution.trackerName;
        }
        if (!string.IsNullOrEmpty(attribution.trackerToken))
        {
            data["trackerToken"] = attribution.trackerToken;
        }

        AnalyticsController.instance.LogAttributionData(data);
    }
}
