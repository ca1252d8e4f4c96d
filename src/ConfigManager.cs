using System;
using UnityEngine;

public class ConfigManager : MonoBehaviour
{
    public static ConfigManager instance;

    public event Action<ConfigData> OnConfigLoaded;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Reads Resources/config.json after every Awake has run, so its subscribers are there.
    /// </summary>
    void Start()
    {
        var data = JsonUtility.FromJson<ConfigData>(Resources.Load<TextAsset>("config").text);
        OnConfigLoaded?.Invoke(data);
    }
}
