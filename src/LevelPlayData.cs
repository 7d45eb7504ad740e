/*
 * Keeps player progress in static members backed by PlayerPrefs: the current mode, stage and
 * level, JSON records per mode, stage and level, a hint allowance and star totals. Records go
 * through small recency caches that write each update straight to PlayerPrefs. Star changes are
 * passed upward: UpdateLevelInfo adds the level's star difference to its stage record,
 * UpdateStageInfo adds the stage's difference to its mode record, and the cached overall total is
 * adjusted too. OnLevelCleared runs after a win; it stores the best result and unlocks the next
 * level, or the next stage after the last level.
 */
using UnityEngine;
using System.Collections.Generic;

// すべてスタティックな情報管理クラス。
public class LevelPlayData {
	public static readonly int NumStages = 15;
	public static readonly int NumLevels = 52;
	public static readonly int NumStarsPerLevel = 3;
	
	public static readonly int HellStageStartIndex = 13;
	
	/// <summary>
	/// Stored as 0 when unset; the properties below clamp to at least 1, so IDs are 1-based and an
	/// unset value reads as 1.
	/// </summary>
	static PlayerPrefInt currentLevel = new PlayerPrefInt("CurrentLevel", 0);
	static PlayerPrefInt currentStage = new PlayerPrefInt("CurrentStage", 0);
	static PlayerPrefInt currentMode = new PlayerPrefInt("CurrentMode", 0);
	
	public static int CurrentLevel {
		get { return Mathf.Max(currentLevel.Value, 1); }
		set { currentLevel.Value = Mathf.Max(1, value); }
	}

	public static int CurrentStage {
		get { return Mathf.Max(currentStage.Value, 1); }
		set { currentStage.Value = Mathf.Max(1, value); }
	}
	public static bool IsStarMode(int modeID) {
		return modeID == 1;
	}
	public static bool IsMoveMode(int modeID) {
		return modeID == 2;
	}
	public static bool IsMultiGoalMode(int modeID) {
		return modeID == 3;
	}
	
	public static bool IsHellStage(int stageID) {
		return stageID >= HellStageStartIndex;
	}
	
	public static int CurrentMode {
		get { return Mathf.Max(currentMode.Value, 1);}
		set { currentMode.Value = Mathf.Max(1, value);}
	}
	
	/// <summary>
	/// The result depends only on the stage range 1 to NumStages; modeID does not change it.
	/// </summary>
	public static bool IsValidStageID(int modeID, int stageID) {
		return 1 <= stageID && stageID <= NumStages;
	}
	
	public static bool IsValidLevelID(int modeID, int stageID, int levelID) {
		return IsValidStageID(modeID, stageID) &&1 <= levelID && levelID <= NumLevels;
	}
	
	/// <summary>
	/// Level 52 is last in every stage.
	/// </summary>
	public static bool IsLastLevelID(int modeID, int stageID, int levelID) {
		return levelID == NumLevels;
	}

	
	/// <summary>
	/// Recency cache of parsed records over JSON strings in PlayerPrefs; list holds keys oldest
	/// first and map holds at most capacity records.
	/// </summary>
	class InfoCache<T> where T : new() {
		private readonly int capacity;
		private Dictionary<string, T> map = new Dictionary<string, T>();
		private List<string> list = new List<string>();
		
		public InfoCache(int capacity) {
			this.capacity = capacity;
		}
		/// <summary>
		/// Moves the key to the newest end; past capacity the oldest key leaves memory only and its
		/// PlayerPrefs copy stays. With capacity 4 and keys A, B, C, D, adding E evicts A.
		/// </summary>
		private void UpdateKey(string key) {
			list.Remove(key);
			list.Add(key);
			if(list.Count > capacity) {
				string top = list[0];
				list.RemoveAt(0);
				map.Remove(top);
			}
		}
		
		/// <summary>
		/// Reports stored data without parsing it; PlayerPrefs gives an empty string for a missing
		/// key.
		/// </summary>
		public bool HasInfo(string key) {
			if(map.ContainsKey(key)) return true;
			string raw = PlayerPrefs.GetString(key);
			return !string.IsNullOrEmpty(raw);
		}
		
		/// <summary>
		/// On a miss or a parse yielding null, info is a new T and the result is false; only
		/// successful reads enter the cache.
		/// </summary>
		public bool GetInfo(string key, out T info) {
			if(map.TryGetValue(key, out info)) {
				UpdateKey(key);
				return true;
			}
			
			string raw = PlayerPrefs.GetString(key);
			if(!string.IsNullOrEmpty(raw)) {
				object o = new T();
				o = JsonIO.JsonReader.ReadFromString(raw, o, typeof(T));
				if(o != null) {
					info = (T) o;
					UpdateKey(key);
					map[key] = info;
					return true;
				}
			}
			
			info = new T();
			return false;
		}
		/// <summary>
		/// Writes through: the record is cached and its JSON saved under the same key on every
		/// call.
		/// </summary>
		public void UpdateInfo(string key, T info) {
			UpdateKey(key);
			map[key] = info;
			
			
			string raw = JsonIO.JsonWriter.WriteToString(info);
			PlayerPrefs.SetString(key, raw);
		}
	}
	/// <summary>
	/// Capacities cover three modes, 15 stages per mode and 52 levels per stage with room to spare.
	/// </summary>
	static InfoCache<GameModeInfo> modeCache = new InfoCache<GameModeInfo>(4);
	static InfoCache<StageInfo> stageCache = new InfoCache<StageInfo>(20);
	static InfoCache<LevelInfo> levelCache = new InfoCache<LevelInfo>(60);
	
	private static string ModeInfoKey(int modeID) {
		return "ModeInfo_" + modeID;
	}
	public static bool HasModeInfo(int modeID) {
		return modeCache.HasInfo(ModeInfoKey(modeID));
	}
	public static GameModeInfo GetModeInfo(int modeID) {
		GameModeInfo info;
		if(modeCache.GetInfo(ModeInfoKey(modeID), out info)) return info;
		return new GameModeInfo();
	}
	public static void UpdateModeInfo(int modeID, GameModeInfo info) {
		modeCache.UpdateInfo(ModeInfoKey(modeID), info);
	}
	
	
	/// <summary>
	/// Keys look like "StageInfo_1_3" for mode 1, stage 3.
	/// </summary>
	private static string StageInfoKey(int mode, int stage) {
		return string.Format("StageInfo_{0}_{1}", mode, stage);
	}
	
	public static bool HasStageInfo(int modeID, int stageID) {
		return IsValidStageID(modeID, stageID) && stageCache.HasInfo(StageInfoKey(modeID, stageID));
	}
	public static StageInfo GetStageInfo(int modeID, int stageID) {
		if(!IsValidStageID(modeID, stageID)) return new StageInfo();
		string key = StageInfoKey(modeID, stageID);
		StageInfo info;
		if(stageCache.GetInfo(key, out info)) {/*ok*/}
		else info = new StageInfo();
		
		// Stage 1 is unlocked on every read, stored or not.
		if(stageID == 1) info.unlocked = true;
		
		// Level and star totals are set on each read rather than taken from storage: 52 levels × 3
		// = 156 stars.
		info.numLevels = NumLevels;
		info.allNumStars = info.numLevels * NumStarsPerLevel;
		return info;
	}
	public static void UpdateStageInfo(int modeID, int stageID, StageInfo info) {
		if(!IsValidStageID(modeID, stageID)) return;
		
		string key = StageInfoKey(modeID, stageID);
		// The previous record is read before storing so the star difference can be found; 10
		// stored and 13 new adds 3 to the mode.
		StageInfo stageInfo = GetStageInfo(modeID, stageID);
		
		stageCache.UpdateInfo(key, info);
		
		if(info.collectedNumStars != stageInfo.collectedNumStars) {
			GameModeInfo modeInfo = GetModeInfo(modeID);
			modeInfo.collectedNumStars += info.collectedNumStars - stageInfo.collectedNumStars;
			UpdateModeInfo(modeID, modeInfo);
		}
	}
	public static bool UnlockStage(int modeID, int stageID) {
		if(IsValidStageID(modeID, stageID)) {
			StageInfo stageInfo = LevelPlayData.GetStageInfo(modeID, stageID);
			if(!stageInfo.unlocked) {
				stageInfo.unlocked = true;
				LevelPlayData.UpdateStageInfo(modeID, stageID, stageInfo);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Length of the free-hint cooldown in the units of TimeManager.Now.
	/// </summary>
	private static readonly double HintCoolTimeLength = 120;
	
	private static readonly string HintTimeKey = "HintTime";
	/// <summary>
	/// A missing or unparsable value gives 0, as if the free hint were last used at time 0.
	/// </summary>
	private static double GetHintTime() {
		string raw = PlayerPrefs.GetString(HintTimeKey);
		if(string.IsNullOrEmpty(raw)) return 0;
		
		double v;
		if(double.TryParse(raw, out v)) return v;
		
		return 0;
	}
	private static void SetHintTime(double v) {
		PlayerPrefs.SetString(HintTimeKey, v.ToString());
	}
	
	/// <summary>
	/// Remaining cooldown: used at 1000 with Now at 1050 leaves 1000 + 120 − 1050 = 70; it reads 0
	/// once passed.
	/// </summary>
	public static float HintCoolTime {
		get {
			double basetime = GetHintTime();
			double released = basetime + HintCoolTimeLength;
			
			double now = TimeManager.Now;
			
			if(now < released) return (float)(released - now);
			return 0;
		}
	}
	
	public static bool CanUseHint {
		get { return HintCount > 0; }
	}
	
	/// <summary>
	/// Purchased hints are spent first; only when none are left does the free hint start its
	/// cooldown. With 2 purchased and the free one ready, one use leaves 1 purchased and the free
	/// one still ready.
	/// </summary>
	public static bool UseHint() {
		if(CanUseHint) {
			if(AdditionalHintCount > 0) {
				--AdditionalHintCount;
			}
			else {
				SetHintTime(TimeManager.Now);
			}
			return true;
		}
		return false;
	}
	
	private static readonly string AdditionalHintCountKey = "HintCount";
	/// <summary>
	/// Purchased hints only, stored under "HintCount" and read as 0 when unset.
	/// </summary>
	private static int AdditionalHintCount {
		get { return PlayerPrefs.GetInt(AdditionalHintCountKey); }
		set { PlayerPrefs.SetInt(AdditionalHintCountKey, value); }
	}
	
	/// <summary>
	/// Purchased hints plus one free hint when the cooldown is over.
	/// </summary>
	public static int HintCount {
		get {
			int v = AdditionalHintCount;
			if(HintCoolTime <= 0) ++v;
			return v;
		}
	}
	
	public static void AddHintCount(int v) {
		AdditionalHintCount += v;
	}
	
	/// <summary>
	/// Drops purchased hints and resets the cooldown base to 0.
	/// </summary>
	public static void ClearHintCount() {
		AdditionalHintCount = 0;
		SetHintTime(0);
	}
	
	private static string LevelInfoKey(int mode, int stage, int level) {
		return string.Format("LevelInfo_{0}_{1}_{2}", mode, stage, level);
	}
	public static bool HasLevelInfo(int modeID, int stageID, int levelID) {
		if(!IsValidLevelID(modeID, stageID, levelID)) return false;
		return levelCache.HasInfo(LevelInfoKey(modeID, stageID, levelID));
	}
	public static LevelInfo GetLevelInfo(int modeID, int stageID, int levelID) {
		if(!IsValidLevelID(modeID, stageID, levelID)) return new LevelInfo();
		
		string key = LevelInfoKey(modeID, stageID, levelID);
		LevelInfo info;
		if(levelCache.GetInfo(key, out info)) {/*ok*/}
		else info = new LevelInfo();
		
		// Level 1 of every stage reads as unlocked.
		if(levelID == 1) info.unlocked = true;
		
		return info;
	}
	public static void UpdateLevelInfo(int modeID, int stageID, int levelID, LevelInfo info) {
		if(!IsValidLevelID(modeID, stageID, levelID)) return;
		
		string key = LevelInfoKey(modeID, stageID, levelID);
		LevelInfo levelInfo = GetLevelInfo(modeID, stageID, levelID);
		
		levelCache.UpdateInfo(key, info);
		
		// A star change goes to the stage record, which passes its own change to the mode, and to
		// the cached overall total.
		if(info.numStars != levelInfo.numStars) {
			int difference = info.numStars - levelInfo.numStars;
			
			StageInfo stageInfo = GetStageInfo(modeID, stageID);
			stageInfo.collectedNumStars += difference;
			UpdateStageInfo(modeID, stageID, stageInfo);
			
			OnStarsAdded(difference);
		}
	}
	public static bool UnlockLevel(int modeID, int stageID, int levelID) {
		if(IsValidLevelID(modeID, stageID, levelID)) {
			LevelInfo levelInfo = LevelPlayData.GetLevelInfo(modeID, stageID, levelID);
			if(!levelInfo.unlocked) {
				levelInfo.unlocked = true;
				LevelPlayData.UpdateLevelInfo(modeID, stageID, levelID, levelInfo);
				return true;
			}
		}
		return false;
	}
	
	public static void OnLevelCleared(int modeID, int stageID, int levelID, GameResult result) {
		LevelInfo levelInfo = LevelPlayData.GetLevelInfo(modeID, stageID, levelID);
		
		// Stars are clamped to 0..3 before comparing.
		int newStars = Mathf.Clamp(result.StarCount, 0, NumStarsPerLevel);
		int newMoveCount = result.MoveCount;
		
		// Compared before the record changes; a clear that does not raise the star count unlocks
		// nothing.
		bool moreStars = levelInfo.numStars < newStars;
		// A record with more stars or fewer moves is stored; each field keeps its own best (most
		// stars, fewest moves); bestMoveCount 0 means no record yet.
		if(moreStars || levelInfo.bestMoveCount == 0 || levelInfo.bestMoveCount > newMoveCount) {
			levelInfo.numStars = Mathf.Max(levelInfo.numStars, newStars);
			levelInfo.bestMoveCount = levelInfo.bestMoveCount == 0 ? newMoveCount : Mathf.Min(levelInfo.bestMoveCount, newMoveCount);
			
			UpdateLevelInfo(modeID, stageID, levelID, levelInfo);
		}
		
		if(moreStars) {
			// Level 52 unlocks stage + 1; after stage 15 that ID is invalid and UnlockStage
			// returns false.
			if(IsLastLevelID(modeID, stageID, levelID)) {
				UnlockStage(modeID, stageID+1);
			}
			else {
				UnlockLevel(modeID, stageID, levelID + 1);
			}
		}
	}
	
	/// <summary>
	/// Walks stages 1 to 15. A stage with a record adds its stars if unlocked and 156 to the total;
	/// without a record, the total gets 156 when the mode's final level asset exists, otherwise the
	/// stars of the levels whose assets exist.
	/// </summary>
	public static void GetStarCountOfMode(int modeID, out int collectedNumStars, out int allNumStars) {
		collectedNumStars = 0;
		allNumStars = 0;
		
		for(int s = 0; s < NumStages; ++s) {
			int stageID = s + 1;
			
			if(HasStageInfo(modeID, stageID)) {
				StageInfo info = LevelPlayData.GetStageInfo(modeID, stageID);
				if(info.unlocked) collectedNumStars += info.collectedNumStars;
				allNumStars += info.allNumStars;
			}
			else if(HasLastLevel(modeID)) {
				// 最終ステージの最終レベルが存在する
				allNumStars += NumLevels * NumStarsPerLevel;
			}
			else {
				// 存在しない分をここで計算。
				allNumStars += CalcWholeStarsNum(modeID, stageID);
			}
		}
	}
	
	/// <summary>
	/// Loads each of the 52 level assets; with 40 present, 12 missing × 3 = 36 is taken from 156,
	/// giving 120.
	/// </summary>
	private static int CalcWholeStarsNum(int modeID, int stageID) {
		int count = 0;
		for (int l = NumLevels; l >= 1; --l) {
			string fileName = string.Format("levels/{0:00}-{1:00}/{2:00}", modeID, stageID, l);
			TextAsset dataAsset = Resources.Load<TextAsset>(fileName);
			if(dataAsset == null) {
				count += NumStarsPerLevel;
			}
		}
		return NumLevels * NumStarsPerLevel - count;
	}
	
	/// <summary>
	/// Checks the asset of level 52 in stage 15 of the mode, e.g. "levels/02-15/52" for mode 2.
	/// </summary>
	private static bool HasLastLevel(int modeID) {
		string fileName = string.Format("levels/{0:00}-{1:00}/{2:00}", modeID, NumStages, NumLevels);
		TextAsset dataAsset = Resources.Load<TextAsset>(fileName);
		return dataAsset != null;
	}
	
	/// <summary>
	/// −1 means not yet computed; OnStarsAdded adjusts it only after the first full count.
	/// </summary>
	private static int numStarsCollectedCached = -1;
	
	public static int GetNumStarsCollected() {
		if(numStarsCollectedCached < 0) {
			numStarsCollectedCached = GetNumStarsCollectedNotCached();
		}
		return numStarsCollectedCached;
	}
	
	/// <summary>
	/// Full count over modes 1, 2 and 3 from stored records and level assets.
	/// </summary>
	public static int GetNumStarsCollectedNotCached() {
		return GetNumStarsCollectedOfMode(1) + GetNumStarsCollectedOfMode(2) + GetNumStarsCollectedOfMode(3);
	}
	
	public static int GetNumStarsCollectedOfMode(int modeID) {
		int collected, all;
		GetStarCountOfMode(modeID, out collected, out all);
		return collected;
	}
	
	private static void OnStarsAdded(int count) {
		if(numStarsCollectedCached >= 0) numStarsCollectedCached += count;
	}
}
