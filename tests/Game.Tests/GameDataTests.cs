/*
 * Tests GameData's game-over handling and LevelPlayData's progress, hints and level cache. Play
 * sets the current mode 1, stage 1 level and reports a star-mode result. That result updates the
 * level's best stars and moves, the stage, mode and total star counts, the next level's lock, the
 * play counts and the Social reports. Saved settings are checked by building a second GameData
 * that reads PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameDataTests : GameTest
{
	static void Play(int level, int stars, int moves, bool ok = true)
	{
		LevelPlayData.CurrentMode = 1;
		LevelPlayData.CurrentStage = 1;
		LevelPlayData.CurrentLevel = level;
		GameData.Instance.OnGameOver(new GameResult { gameMode = GameMode.Star, Succeeded = ok, StarCount = stars, MoveCount = moves });
	}

	static int Reported(string id, double v)
	{
		// Counts equal entries, so a value reported twice gives 2.
		return Social.Reports.FindAll(r => r.Key == id && r.Value == v).Count;
	}

	static LevelInfo Level(int level) { return LevelPlayData.GetLevelInfo(1, 1, level); }

	[Fact]
	public void FinishingALevelKeepsStarsUnlocksAndReports()
	{
		Social.Reports.Clear();
		Play(1, 3, 7);
		Assert.Equal(3, Level(1).numStars);
		Assert.Equal(7, Level(1).bestMoveCount);
		Assert.Equal(3, LevelPlayData.GetStageInfo(1, 1).collectedNumStars);
		Assert.Equal(3, LevelPlayData.GetModeInfo(1).collectedNumStars);
		Assert.Equal(3, LevelPlayData.GetNumStarsCollected());
		Assert.True(Level(2).unlocked);
		Assert.False(Level(3).unlocked);
		Assert.Equal(1, GameData.Instance.PlayCountOf(GameMode.Star));
		Assert.Equal(0, GameData.Instance.PlayCountOf(GameMode.Move));
		// The leaderboard gets the total, 3. star_1 and star_3 are reported at 100, while star_30
		// is not.
		Assert.Equal(1, Reported(GameCenterIds.LeaderboardId(), 3));
		Assert.Equal(1, Reported(GameCenterIds.Name("star_1"), 100));
		Assert.Equal(1, Reported(GameCenterIds.Name("star_3"), 100));
		Assert.Equal(0, Reported(GameCenterIds.Name("star_30"), 100));

		// The last level of a stage opens the next stage; goals already crossed are not reported again.
		Assert.False(LevelPlayData.GetStageInfo(1, 2).unlocked);
		// Level 52 ends stage 1 and lifts the total to 4, which is reported once.
		Play(52, 1, 9);
		Assert.True(LevelPlayData.GetStageInfo(1, 2).unlocked);
		Assert.Equal(4, LevelPlayData.GetModeInfo(1).collectedNumStars);
		Assert.Equal(1, Reported(GameCenterIds.LeaderboardId(), 4));
		Assert.Equal(1, Reported(GameCenterIds.Name("star_3"), 100));
	}

	[Fact]
	public void WorseClearsKeepTheBestAndFailuresOnlyCountThePlay()
	{
		Play(1, 2, 10);
		// Stars and moves are kept apart: 1 star in 8 moves keeps 2 stars yet lowers the best
		// moves from 10 to 8.
		Play(1, 1, 8);
		Assert.Equal(2, Level(1).numStars);
		Assert.Equal(8, Level(1).bestMoveCount);
		Play(1, 3, 12);
		Assert.Equal(3, Level(1).numStars);
		Assert.Equal(8, Level(1).bestMoveCount);
		Assert.Equal(3, LevelPlayData.GetStageInfo(1, 1).collectedNumStars);
		Assert.Equal(3, LevelPlayData.GetNumStarsCollected());

		// A failed play adds to the play count, making 4 plays, but gives no stars and unlocks
		// nothing.
		Play(2, 3, 5, false);
		Assert.Equal(0, Level(2).numStars);
		Assert.False(Level(3).unlocked);
		Assert.Equal(3, LevelPlayData.GetModeInfo(1).collectedNumStars);
		Assert.Equal(4, GameData.Instance.PlayCountOf(GameMode.Star));
	}

	[Fact]
	public void HintsComeFreeEvery120sAfterTheAddedOnes()
	{
		// One hint after clearing, plus 2 added, makes 3, and the fourth use fails at 0.
		LevelPlayData.ClearHintCount();
		Assert.Equal(1, LevelPlayData.HintCount);
		LevelPlayData.AddHintCount(2);
		Assert.Equal(3, LevelPlayData.HintCount);
		Assert.True(LevelPlayData.UseHint());
		Assert.True(LevelPlayData.UseHint());
		Assert.Equal(0f, LevelPlayData.HintCoolTime);
		Assert.True(LevelPlayData.UseHint());
		Assert.False(LevelPlayData.UseHint());
		Assert.Equal(0, LevelPlayData.HintCount);

		// No free hint after 119 seconds, and one after 121.
		Host.Run(119, 1);
		Assert.False(LevelPlayData.CanUseHint);
		Host.Run(2, 1);
		Assert.Equal(1, LevelPlayData.HintCount);
		Assert.True(LevelPlayData.UseHint());
		LevelPlayData.AddHintCount(5);
		// ClearHintCount resets to one, whatever was added.
		LevelPlayData.ClearHintCount();
		Assert.Equal(1, LevelPlayData.HintCount);
	}

	[Fact]
	public void SettingsSurviveInPlayerPrefs()
	{
		GameData d = GameData.Instance;
		d.SetHasCharacter(3, true);
		d.CoinCount = 120;
		d.AudioEnabled = false;
		Assert.False(d.GetIsFBShare());
		d.SetIsFBShare(true);
		d.SetIsFBShare(false);

		GameData later = new GameObject().AddComponent<GameData>();
		Assert.True(later.HasCharacter(0));
		Assert.False(later.HasCharacter(2));
		Assert.True(later.HasCharacter(3));
		Assert.Equal(120, later.CoinCount);
		// Coins do not go below 0: 120 - 200 gives 0.
		later.CoinCount -= 200;
		Assert.Equal(0, later.CoinCount);
		Assert.False(later.AudioEnabled);
		Assert.True(later.GetIsFBShare());
	}

	[Fact]
	public void LevelCacheKeepsTheRecentAndReloadsTheRestFromPlayerPrefs()
	{
		LevelInfo info = new LevelInfo { numStars = 2, bestMoveCount = 5 };
		LevelPlayData.UpdateLevelInfo(1, 1, 1, info);
		LevelPlayData.UpdateLevelInfo(1, 1, 2, info);
		// Cached copies outlive the stored ones until pushed out.
		PlayerPrefs.DeleteAll();
		Assert.Equal(2, Level(2).numStars);

		// 60 levels fit: reading level 1 makes it the newest, so 30 more push out level 2 and 1-2-2.
		for (int l = 2; l <= 31; l++) LevelPlayData.UnlockLevel(1, 2, l);
		Assert.Equal(2, Level(1).numStars);
		// The cache then holds 32 levels. These 30 make 62, two over 60, so the two least recently
		// read, 1-1-2 and 1-2-2, go.
		for (int l = 32; l <= 52; l++) LevelPlayData.UnlockLevel(1, 2, l);
		for (int l = 2; l <= 10; l++) LevelPlayData.UnlockLevel(1, 3, l);
		Assert.Equal(2, Level(1).numStars);
		Assert.False(LevelPlayData.HasLevelInfo(1, 1, 2));
		Assert.Equal(0, Level(2).numStars);
		// 1-2-2 was unlocked after DeleteAll, so its stored copy survives and reloads unlocked,
		// while 1-1-2 reloads with 0 stars.
		Assert.True(LevelPlayData.GetLevelInfo(1, 2, 2).unlocked);
	}
}
