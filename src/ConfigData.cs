using System;

[Serializable]
public class ConfigData
{
    /// <summary>
    /// In seconds.
    /// </summary>
    public float interstitialMinInterval;
}
