/*
 * Holds game-wide data read from Resources. GameResources.Instance builds itself on first access
 * by parsing data/GameResources into GameResourceData and loading the number font, and it returns
 * that same object on every later access. The data supplies the Admob interstitial unit id and the
 * achievements list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonIO;

[DataSerializable]
public class AchievementInfo
{
    [DataName("id")] public string id;
    [DataName("type")] public string type;
    [DataName("goal")] public int goal;
}

[DataSerializable]
public class GameResourceData
{
    [DataName("admobAndroidInterstitialAdUnitId")] public string admobAndroidInterstitialAdUnitId;
    [DataName("achievements")] public List<AchievementInfo> achievements = new List<AchievementInfo>();

    public void EnumAchievements(Action<AchievementInfo> action)
    {
        // Calls action once per entry in list order; an empty list makes no calls.
        foreach (AchievementInfo info in achievements) {
            action(info);
        }
    }
}

/// <summary>
/// Game-wide data and assets, loaded from Resources on first use.
/// </summary>
public class GameResources
{
    static GameResources instance;

    public static GameResources Instance
    {
        get { return instance ?? (instance = new GameResources()); }
    }

    public GameResourceData Data;
    public Font numberFont;

    GameResources()
    {
        Data = JsonReader.ReadFromString<GameResourceData>(Resources.Load<TextAsset>("data/GameResources").text);
        numberFont = Resources.Load<Font>("fonts/NumberFont");
    }
}
