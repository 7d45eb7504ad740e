/*
 * Tests the game-over result screen, its reward popups, the next-character bar, the guide pager, a
 * data-config row and the sliding UI panels, advancing simulated frames with Host.Step and seconds
 * with Host.Run. Scene builds the result screen once per test and registers the popup prefab under
 * its resource path first. Over always records the GameResult in GameData before it activates the
 * scene, and the assertions then read the screen's texts, button states and bulb count. Timed
 * effects such as bulbs lighting or panels sliding are checked at chosen moments.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : GameTest
{
	// Sets the star total (with no other stars saved) through a level of mode 3, stage 1.
	static void SetStars(int n) { LevelPlayData.UpdateLevelInfo(3, 1, 52, new LevelInfo { numStars = n }); }

	/// <summary>
	/// Fires the button's click handling directly with a bare event, so no event system or raycast
	/// is involved.
	/// </summary>
	static void Click(Button b) { b.OnPointerClick(new PointerEventData()); }

	/// <summary>
	/// Compares to two decimal places; the panels rest at x 10 when shown and at x 1510 when slid
	/// out.
	/// </summary>
	static void At(Component c, float x) { Assert.Equal(x, c.transform.localPosition.x, 2); }

	/// <summary>
	/// The panel is placed at x 10, the shown position the tests expect, but it is already at x
	/// 1510 as soon as it is added.
	/// </summary>
	static UIShowHideControl Panel(Transform parent)
	{
		var go = new GameObject("panel");
		// Passing false keeps the local coordinates rather than the world position.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(10, 20, 0);
		return go.AddComponent<UIShowHideControl>();
	}

	// The result screen as the play scene holds it: popup manager (tagged GAMEOVER), three bulbs, a
	// sliding panel, and the popup prefab kept under an inactive holder.
	static GameOverScene Scene()
	{
		// The prefab is kept under an inactive holder, so the template never acts as a live popup
		// on screen; popups are cloned from it through the registered path.
		var holder = new GameObject("prefabs");
		holder.SetActive(false);
		var popup = Host.Build<CubePopupCtrl>();
		popup.gameObject.AddComponent<ShareManager_cho>();
		popup.transform.SetParent(holder.transform);
		Host.RegisterPrefab("prefab_ui/CubePopup", popup.gameObject);
		var s = Host.Build<GameOverScene>();
		s.tag = "GAMEOVER";
		var mgr = s.gameObject.AddComponent<CubePopupManager>();
		Host.Fill(mgr);
		// An end x of 200 is the bar's full width, so the bar test can read fill fractions as
		// widths.
		mgr.nextCube.trEndPos.localPosition = new Vector3(200, 0, 0);
		// One Image per possible star; the test counts the enabled ones to see how many bulbs are
		// lit.
		for (int i = 0; i < 3; i++) new GameObject("bulb").AddComponent<Image>().transform.SetParent(s.lightBulbs.transform);
		Panel(s.uiGroup.transform);
		// One frame lets the components start before the test drives them.
		Host.Step();
		return s;
	}

	static void Over(GameOverScene s, bool ok, int stars, int moves = 9)
	{
		// The mode is taken from LevelPlayData.CurrentMode, so changing CurrentMode switches
		// between star-style and move-style status text.
		GameData.Instance.OnGameOver(new GameResult { gameMode = (GameMode)LevelPlayData.CurrentMode, Succeeded = ok, StarCount = stars, MoveCount = moves });
		s.IsActiveScene = true;
		s.OnActiveScene();
	}

	static CubePopupCtrl[] Popups(GameOverScene s)
	{
		// Only live popups are found, so an empty result means the chain has ended.
		return s.GetComponent<CubePopupManager>().trCanvasPopup.GetComponentsInChildren<CubePopupCtrl>();
	}

	[Fact]
	public void ResultScreenShowsTitleBulbsStatusNextAndLeaves()
	{
		var s = Scene();
		var panel = s.uiGroup.transform.GetChild(0);
		Host.Run(0.6f);
		// Within 0.6 s the panel has slid in to x 10, and an interstitial ad is already loaded.
		At(panel, 10);
		Assert.True(AdsHelper.normalAd.IsLoaded);

		// First 2-star clear with nothing saved yet, so it counts as a record.
		Over(s, true, 2);
		Assert.Equal("New Record!", s.titleText.text);
		Assert.Equal("Stage 1% complete", s.statusText.text);
		Assert.True(s.playNextBtn.gameObject.activeSelf);
		// The bulbs light one at a time: none after 0.75 s, one by 1.25 s, two by 2.75 s.
		Host.Run(0.75f);
		Assert.Equal(0, s.lightBulbs.Value);
		Host.Run(0.5f);
		Assert.Equal(1, s.lightBulbs.Value);
		Host.Run(1.5f);
		Assert.Equal(2, s.lightBulbs.Value);
		Assert.Equal(2, s.lightBulbs.GetComponentsInChildren<Image>().Count(i => i.enabled));

		// Leaving slides the UI out and shows the loaded interstitial.
		s.IsActiveScene = false;
		s.OnActiveScene();
		Host.Run(0.6f);
		// Slid back out to 1510, and showing the interstitial leaves it no longer loaded.
		At(panel, 1510);
		Assert.False(AdsHelper.normalAd.IsLoaded);

		// The same stars again are no record; more are.
		Over(s, true, 2);
		Assert.Equal("Level Cleared!", s.titleText.text);
		Over(s, true, 3);
		Assert.Equal("New Record!", s.titleText.text);
		Host.Run(2);
		Assert.Equal(3, s.lightBulbs.Value);

		// Move mode shows the moves; a failure lights nothing and hides Next, as does a level-editor test.
		LevelPlayData.CurrentMode = 2;
		Over(s, false, 0, 12);
		Assert.Equal("12 moves", s.statusText.text);
		Assert.False(s.playNextBtn.gameObject.activeSelf);
		Host.Run(2);
		Assert.Equal(0, s.lightBulbs.Value);
		// Any non-null editor level marks the play as an editor test, so Next stays hidden even on
		// success.
		PlayScene.dataFromLevelEditor = new GameLevelData();
		Over(s, true, 1);
		Assert.False(s.playNextBtn.gameObject.activeSelf);
	}

	[Fact]
	public void RewardPopupsShareGiveAndChain()
	{
		var s = Scene();
		SetStars(8);
		Over(s, false, 0);
		// 8 stars is under the first target of 10, so no popup appears.
		Assert.Empty(Popups(s));

		// Characters 2 (10 stars) and 3 (30 stars) newly earned: cancel gives nothing and asks again,
		// OK gives it, makes it current and chains to the next.
		SetStars(31);
		Over(s, false, 0);
		// Only one popup is open at a time; the first is character 2.
		var p = Popups(s).Single();
		Assert.Equal("Leafy", p.txtCubeName.text);
		Assert.Equal("10", p.txtStarCondition.text);
		// The reveal: the box with the character, the shine fading in over 0.5 s.
		Assert.Equal(2, p.charGacha.boxControl.CharacterId);
		Assert.Equal(0, p.charGacha.shineImg.color.a);
		Host.Run(0.6f);
		Assert.Equal(1, p.charGacha.shineImg.color.a);
		// Cancel grants nothing and puts up a new popup for the same character.
		p.OnCancelBtn();
		Assert.False(CharListData.HasCharacter(2));
		p = Popups(s).Single();
		Assert.Equal(2, p.CubeID);
		p.OnOKBtn();
		Assert.True(CharListData.HasCharacter(2));
		Assert.Equal(2, CharListData.CurCharacter);
		p = Popups(s).Single();
		Assert.Equal(3, p.CubeID);
		// After character 3 nothing is left to offer, so the chain closes.
		p.OnOKBtn();
		Assert.Empty(Popups(s));

		// Reaching a share count (50) from within 3 stars offers character 41 for a share.
		SetStars(48);
		Over(s, false, 0);
		// 48 is within 3 of 50 but has not reached it, so nothing is offered yet.
		Assert.Empty(Popups(s));
		SetStars(50);
		Over(s, false, 0);
		p = Popups(s).Single();
		Assert.Equal(CUBEPOPUP.SHARE, p.cubeKind);
		Assert.True(p.goSpecialMode.activeSelf);
		// Sharing opens a URL carrying the bundle identifier, sets the share flag, grants
		// character 41 and closes the popup.
		p.OnFBBtn();
		Assert.Contains(CurrentBundleVersion.bundleIdentifier, Application.openedUrls.Single());
		Assert.True(GameData.Instance.GetIsFBShare());
		Assert.True(CharListData.HasCharacter(41));
		Assert.Empty(Popups(s));
	}

	[Fact]
	public void NextCubeBarFillsTheBandAndStaysFullPastTheLastTarget()
	{
		var s = Scene();
		var bar = (RectTransform)s.GetComponent<CubePopupManager>().nextCube.trBar;
		SetStars(15);
		Over(s, false, 0);
		// 15 stars lies in the band between targets 10 and 30: (15 − 10) / (30 − 10) = 0.25 of 200
		// gives 50.
		Assert.Equal(50, bar.sizeDelta.x, 2);
		SetStars(2500);
		Over(s, false, 0);
		// Past the last target the bar is clamped at the full 200.
		Assert.Equal(200, bar.sizeDelta.x, 2);
	}

	[Fact]
	public void GuidePagesThroughItsButtons()
	{
		var g = Host.Build<GuideCtrl_cho>();
		g.goImgGuides = Enumerable.Range(0, 5).Select(i => new GameObject("img" + i)).ToArray();
		// The buttons are wired to the pager's handlers here, so Click goes through onClick.
		g.PrevBtn.onClick.AddListener(g.OnPrevBtn);
		g.NextBtn.onClick.AddListener(g.OnNextBtn);
		g.Init(GUIDE.Play);
		// Init leaves the guide hidden until PopupGuide is called.
		Assert.False(g.gameObject.activeSelf);
		g.PopupGuide();
		string[] titles = { "PLAY GUIDE", "STAR MODE", "MOVE MODE", "TWIN MODE" };
		string[] keys = { "play", "star", "move", "twin" };
		for (int p = 1; p <= 4; p++) {
			if (p > 1) Click(g.NextBtn);
			Assert.True(g.gameObject.activeSelf);
			Assert.Equal(titles[p - 1], g.txtTitle.text);
			Assert.Equal(Translations.Instance.GetTextValue("Guide/" + keys[p - 1]), g.txtMessage.text);
			Assert.Equal(p > 1, g.PrevBtn.gameObject.activeSelf);
			Assert.Equal(p < 4, g.NextBtn.gameObject.activeSelf);
			// Only the current page's image is active; image 0 is never checked.
			for (int i = 1; i < 5; i++) Assert.Equal(i == p, g.goImgGuides[i].activeSelf);
		}
		// Next pressed on the last page leaves it on page 4.
		Click(g.NextBtn);
		Assert.Equal("TWIN MODE", g.txtTitle.text);
		Click(g.PrevBtn);
		Assert.Equal("MOVE MODE", g.txtTitle.text);
		g.OnCloseBtn();
		Assert.False(g.gameObject.activeSelf);
	}

	[Fact]
	public void DataConfigRowShowsValueStepsUpAndStopsAtZero()
	{
		SetStars(7);
		GameData.Instance.SetTestDoubleDate(3, 5.7);
		var row = Host.Build<DataConfigCtrl_cho>();
		row.dataConfig = DATACONFIG.STAR;
		row.nIncresePerClick = 5;
		var hour = Host.Build<DataConfigCtrl_cho>();
		hour.dataConfig = DATACONFIG.HOUR;
		Host.Step();
		Assert.Equal("STAR", row.txtTitle.text);
		Assert.Equal("7", row.txtContents.text);
		// The hour row shows 5 for a stored 5.7, so the fraction is dropped.
		Assert.Equal("5", hour.txtContents.text);
		Click(row.btnUp.Button);
		Assert.Equal("12", row.txtContents.text);
		// Each down click subtracts 5 and stops at zero: 12 → 7 → 2 → 0 → 0.
		foreach (var v in new[] { "7", "2", "0", "0" }) {
			Click(row.btnDown.Button);
			Assert.Equal(v, row.txtContents.text);
		}
		Assert.Equal(0, row.GetDataConfig());
	}

	[Fact]
	public void PanelsSlideInAndOutAndHideAfterTheirLifeTime()
	{
		var group = Host.Build<UIShowHideGroup>();
		group.showDelay = 0.2f;
		var a = Panel(group.transform);
		var b = Panel(group.transform);
		b.lifeTime = 1;
		At(a, 1510);
		Host.Step();
		// With showDelay 0.2, the panel has not moved at 0.15 s, is midway at 0.45 s and is in by
		// 0.75 s.
		Host.Run(0.15f);
		At(a, 1510);
		Host.Run(0.3f);
		Assert.InRange(a.transform.localPosition.x, 11, 1509);
		Host.Run(0.3f);
		At(a, 10);
		At(b, 10);
		// b's lifeTime of 1 s has passed, so only b slides back out while a stays.
		Host.Run(1.2f);
		At(a, 10);
		At(b, 1510);
		group.SetVisible(false);
		Host.Run(0.6f);
		At(a, 1510);
		// ShowInstant snaps the panel to x 10 with no slide.
		group.ShowInstant();
		At(a, 10);
	}
}
