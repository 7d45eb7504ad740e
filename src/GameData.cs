/*
 * Keeps the player's saved progress and settings and handles end-of-game bookkeeping. GameData is
 * a singleton component, created on first use, that survives scene loads. Creating it loads the
 * config, sets up achievements and reads per-mode play counts. Coins, character, audio and
 * best-score values sit in preference wrappers that read PlayerPrefs lazily and write on change.
 * Play counts are saved explicitly, and OnGameOver records the play, updates level progress,
 * reports stars and then saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameConfig;

public struct GameResult
{
    public GameMode gameMode;
    public bool Succeeded;
    public int Stage;
    public int StarCount;
    public int MoveCount;

    public int ItemCount(ItemType item)
    {
        return 0;
    }
    public void AddItemCount(ItemType item)
    {
    }
}

/// <summary>
/// Int preference loaded from PlayerPrefs on first read, falling back to defaultValue, and held
/// afterwards in a SecureInt; writes reach PlayerPrefs only when the value differs.
/// </summary>
internal class PlayerPrefInt
{
    private readonly string keyName;
    private bool loaded;
    private int defaultValue;

    private SecureInt val = SecureIntMgr.Instance.CreateSecureInt(0);

    public PlayerPrefInt(string keyName, int defaultValue = 0)
    {
        this.keyName = keyName;
        this.defaultValue = defaultValue;
    }

    public int Value
    {
        get {
            if (!loaded) {
                loaded = true;
                val.Value = PlayerPrefs.GetInt(keyName, defaultValue);
            }
            return val.Value;
        }
        set {
            // Reading Value here rather than val forces the first load, so a write before any read
            // compares against the stored value.
            if (this.Value != value) {
                val.Value = value;
                PlayerPrefs.SetInt(keyName, val.Value);
            }
        }
    }
}

internal class PlayerPrefString
{
    private readonly string keyName;
    private bool loaded;
    private string val = string.Empty;

    public PlayerPrefString(string keyName)
    {
        this.keyName = keyName;
    }

    public string Value
    {
        get {
            if (!loaded) {
                loaded = true;
                val = PlayerPrefs.GetString(keyName, string.Empty);
            }
            return val;
        }
        set {
            if (val != value) {
                val = value;
                PlayerPrefs.SetString(keyName, val);
            }                
        }
    }
}

public class GameData : GameDataBase
{
    static GameData instance;
    public GameConfig.Config config;

    public static GameData Instance
    {
        get {
            return instance ?? CreateInstance();
        }
    }

    /// <summary>
    /// The new object is kept across scene loads and Init runs right after AddComponent, so the
    /// config, achievements and saved counts are set up before Instance returns.
    /// </summary>
    static GameData CreateInstance()
    {
        GameObject createdObject = new GameObject();
        createdObject.name = "GameData";
        instance = createdObject.AddComponent<GameData>();
        instance.Init();
        DontDestroyOnLoad(createdObject);

        return instance;
    }

    private static AchievementsMgr achievements;

    public static AchievementsMgr Achievements
    {
        get {
            Instance.CheckInit();
            return achievements;
        }
    }

    void Init()
    {
        this.config = new GameConfig.Config();
        new GameConfigLoader(this.config).StartLoading();

        achievements = new AchievementsMgr();
        achievements.Init();

        LoadGameData();
    }

    void Awake()
    {
    }

    /// <summary>
    /// Unity calls OnDisable when the component is disabled or destroyed, so play counts and
    /// achievement data are saved then too.
    /// </summary>
    void OnDisable()
    {
        this.Save();
    }

    protected override void Start()
    {
    }

    public void CheckInit()
    {
    }

    [NonSerialized] public LastGameResult lastGameResult;

    private DateTime tCurTime;
    public double TestInt_Day;
    public double TestInt_Hour;

    // 게임 모드별 플레이 횟수
    private int[] playCounts = new int[102];

    /// <summary>
    /// Adds to the inherited playCount total and to this mode's slot, then saves right away; a mode
    /// whose int value is outside 0 to 101 throws IndexOutOfRangeException.
    /// </summary>
    public void AddPlayCount(GameMode m)
    { 
        playCount++;

        int n = (int)m;
        playCounts[n]++;

        SaveGameData();
    }

    public int PlayCountOf(GameMode m)
    {
        int n = (int)m;
        return playCounts[n];
    }

    PlayerPrefInt coinCount = new PlayerPrefInt("CoinCount", 0);

    public int CoinCount
    {
        get { return coinCount.Value; }
        set { coinCount.Value = Mathf.Max(0, value); }
    }

    public readonly int GachaPrice = 3000;

    PlayerPrefInt currentCharacter = new PlayerPrefInt("CurChar", 0);

    public int CurrentCharacter
    {
        get { return currentCharacter.Value; }
        set {
            currentCharacter.Value = Mathf.Max(0, value);
        }
    }

    /// <summary>
    /// Position i flags character i; any character other than '0' counts as owned.
    /// </summary>
    PlayerPrefString myCharacterList = new PlayerPrefString("MyCharList");

    public bool HasCharacter(int index)
    {
        // Character 0 is always owned; indexes past the end of the string are not.
        if (index == 0) return true;
        string s = myCharacterList.Value;
        if (index >= 0 && index < s.Length) {
            return s[index] != '0';
        } else {
            return false;
        }
    }

    public void SetHasCharacter(int index, bool v)
    {
        // Out-of-range indexes are ignored, keeping the string at most 1001 characters.
        if (index < 0 || index > 1000) return;

        if (HasCharacter(index) == v) return ;

        string s = myCharacterList.Value;
        // Pads with '0' so the index exists: for a 3-character string and index 5, d is 3, the
        // string grows to 6 and its last character is replaced.
        int d = index - s.Length + 1;
        if (d > 0) {
            s += new string('0', d);
        }
        s = s.Substring(0, index) + (v ? '1' : '0') + s.Substring(index + 1);
        myCharacterList.Value = s;
    }

    public int GetNumCharactersOwn()
    {
        int n = 5;
        int num = 0;
        for (int i = 0; i < n; i++) {
            if (HasCharacter(i))
                num++;
        }
        return num;
    }

    protected override void LoadGameData()
    {
        base.LoadGameData();

        for (int i = 0; i < playCounts.Length; i++) {
            var m = (GameMode)i;
            // Key is PlayCount plus the enum name; an int with no named GameMode member formats as
            // its digits.
            this.playCounts[i] = PlayerPrefs.GetInt("PlayCount" + m.ToString(), 0);
        }
    }

    protected override void SaveGameData()
    {
        for (int i = 0; i < playCounts.Length; i++) {
            var m = (GameMode)i;
            PlayerPrefs.SetInt("PlayCount" + m.ToString(), playCounts[i]);
        }

        base.SaveGameData();
    }

    public void Save()
    {
        achievements.SaveData();
        SaveGameData();
    }

    PlayerPrefInt audioEnabled = new PlayerPrefInt("AudioEnabled", 1);

    public bool AudioEnabled
    {
        get { return audioEnabled.Value != 0; }
        set { audioEnabled.Value = (value ? 1 : 0); }
    }

    private Dictionary<GameMode, PlayerPrefInt> bestScores = new Dictionary<GameMode, PlayerPrefInt>();

    /// <summary>
    /// Caches one preference per mode under BestScore_ plus the mode name, so each is read from
    /// PlayerPrefs at most once.
    /// </summary>
    PlayerPrefInt BestScorePref(GameMode gameMode)
    {
        PlayerPrefInt pref = null;
        bestScores.TryGetValue(gameMode, out pref);
        if (pref == null) {
            pref = new PlayerPrefInt("BestScore_" + gameMode);
            bestScores[gameMode] = pref;
        }
        return pref;
    }

    public int BestScore(GameMode gameMode)
    {
        return BestScorePref(gameMode).Value;
    }

    /// <summary>
    /// PrevNumStars is read before OnLevelCleared runs, so it holds the level's stars from before
    /// this game. The leaderboard and achievements get the total read after it, and saving comes
    /// last.
    /// </summary>
    public void OnGameOver(GameResult result)
    {
        AddPlayCount(result.gameMode);
        int prevNumStars = LevelPlayData.GetLevelInfo(LevelPlayData.CurrentMode, LevelPlayData.CurrentStage, LevelPlayData.CurrentLevel).numStars;

        if (result.Succeeded) {
            LevelPlayData.OnLevelCleared(LevelPlayData.CurrentMode, LevelPlayData.CurrentStage, LevelPlayData.CurrentLevel, result);            
        }

        lastGameResult = new LastGameResult() { Result = result, PrevNumStars = prevNumStars };

        GameCenter.Instance.ReportScore(LevelPlayData.GetNumStarsCollected(), GameCenterIds.LeaderboardId());

        achievements.OnGameOver(result);

        Save();
    }

    public DateTime GetCurTime()
    {
        return tCurTime = DateTime.Now;
    }

    public void SetTestDoubleDate(double day, double hour)
    {
        TestInt_Day = day;
        TestInt_Hour = hour;
    }

    public void SetIsFBShare(bool v)
    {
        if (v) {
            PlayerPrefs.SetInt("ISFBSHARE", 1);
        }
    }

    public bool GetIsFBShare()
    {
        return PlayerPrefs.GetInt("ISFBSHARE", 0) != 0;
    }
}
