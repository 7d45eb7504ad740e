/*
 * Tests the hint shop popup and its rewarded-ad row, hint path drawing, the move-target notice,
 * the ads test panels and the banner ad lifecycle. Each test builds a component through Host and
 * then advances frames or seconds, since ad loads, store answers and animations settle only on
 * later frames. The tests re-read the rows after every Show because the row state is read as it
 * stands at that Show.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class HintsAdsTests : GameTest
{
	static void Click(ButtonControl b) { b.Button.OnPointerClick(new PointerEventData()); }

	static HintItemUI[] ShowPopup(GetHintPopup popup)
	{
		popup.Show();
		return popup.itemListUI.GetComponentsInChildren<HintItemUI>();
	}

	[Fact]
	public void HintPopupRowsRewardedAdAndPurchases()
	{
		// The hook adds a HintItemUI to the row template before the popup is built, so every
		// cloned row carries one.
		Host.OnSceneBuilt = (n, root) => Host.Fill(root.GetComponent<GetHintPopup>().itemListUI.itemTemplate.AddComponent<HintItemUI>());
		var popup = Host.Build<GetHintPopup>();
		// This spends the only hint, leaving zero.
		Assert.True(LevelPlayData.UseHint());
		Assert.Equal(0, LevelPlayData.HintCount);

		// The game started loading the ad; before a frame has passed it is not loaded, so the ad
		// row is off even with no hint left.
		HintItemUI[] rows = ShowPopup(popup);
		// Row 0 is the ad row, followed by one row per in-app product.
		Assert.Equal(IapProducts.NumHints + 1, rows.Length);
		Assert.False(rows[0].button.Button.interactable);
		// The ad row grants 1 hint and has no price text.
		Assert.Equal("1", rows[0].countText.text);
		Assert.Equal("", rows[0].buttonText.text);
		Assert.Equal(new[] { "$0.99", "$1.99", "$3.99" }, new[] { rows[1].buttonText.text, rows[2].buttonText.text, rows[3].buttonText.text });
		// The middle product grants 12 hints and is marked as best.
		Assert.Equal("12", rows[2].countText.text);
		Assert.True(rows[2].bestIcon.enabled);

		Host.Step();
		rows = ShowPopup(popup);
		// One frame later the ad is loaded, and with no hints left its row becomes clickable.
		Assert.True(rows[0].button.Button.interactable);
		Click(rows[0].button);
		Host.Step();
		// The reward arrives on the next frame: one hint, and the popup closes.
		Assert.Equal(1, LevelPlayData.HintCount);
		Assert.False(popup.gameObject.activeSelf);

		// A hint left: the ad row is off again.
		rows = ShowPopup(popup);
		Assert.False(rows[0].button.Button.interactable);

		// The store answers unpaid: no hint, the wait popup goes.
		Click(rows[2].button);
		// The wait popup appears at once and is removed when the store answers on the next frame.
		Assert.NotNull(GameObject.Find("WaitPopup"));
		Host.Step();
		Assert.Null(GameObject.Find("WaitPopup"));
		Assert.Equal(1, LevelPlayData.HintCount);

		Store.answerPaid = true;
		// finally turns the flag off again even if the click throws.
		try {
			Click(rows[3].button);
			Host.Step();
		}
		finally { Store.answerPaid = false; }
		// The hint left over plus the 30 from the last product gives 31.
		Assert.Equal(31, LevelPlayData.HintCount);
		Assert.Null(GameObject.Find("WaitPopup"));
	}

	[Fact]
	public void HintPathRevealsRectsThenBlinks()
	{
		string raw = Resources.Load<TextAsset>("levels/01-01/01").text;
		// The level file wraps the level JSON as a string inside its data field, so it is parsed
		// twice.
		GameLevelData level = JsonIO.JsonReader.ReadFromString<GameLevelData>(JsonIO.JsonReader.ReadFromString<ResponseLevelData>(raw).data);
		var renderer = Host.Build<PathRenderer>();
		var hint = new ShowHint(renderer, Color.green);
		hint.BeginPath();
		// FindPath reports each cell through the callback, which adds it as a point of path 0.
		Assert.True(level.answer.FindPath(level.answer.FindStartBlock(), 0, p => hint.AddPathPoint(0, new Vector2(p.x, p.y))));
		hint.EndPath();
		hint.Show();

		// 6 cells: 5 steps of two half rects, none showing yet.
		Assert.Equal(10, renderer.rects.Count);
		Assert.Equal(1f / 3, renderer.rects[0].height, 4);
		Assert.Equal(0, renderer.rectCount);
		Assert.True(renderer.Visible);
		var counts = new List<int>();
		for (int i = 0; i < 6; i++) {
			Host.Step(0.2f);
			counts.Add(renderer.rectCount);
		}
		// rectCount grows by two for every 0.2 s step, starting from 1.
		Assert.Equal(new[] { 1, 3, 5, 7, 9, 11 }, counts);

		float minA = 1;
		// Over the following 1.5 s the path blinks: its alpha dips below 0.3 and ends back at 1.
		for (int i = 0; i < 30; i++) {
			Host.Step(0.05f);
			minA = Mathf.Min(minA, renderer.Color.a);
		}
		Assert.True(minA < 0.3f);
		Assert.Equal(1f, renderer.Color.a, 3);
		hint.Hide();
		Assert.False(renderer.Visible);

		// Paths of 2, 5, 3 and 3 cells: every segment of each is drawn.
		hint.initPointsCount(4);
		hint.BeginPath();
		int[] lengths = { 2, 5, 3, 3 };
		for (int j = 0; j < lengths.Length; j++)
			for (int i = 0; i < lengths[j]; i++) hint.AddPathPoint(j, new Vector2(i, j));
		hint.Show();
		// A path of n cells has n − 1 steps of two rects each: 1 + 4 + 2 + 2 steps give 18 rects.
		Assert.Equal(2 * (1 + 4 + 2 + 2), renderer.rects.Count);
	}

	[Fact]
	public void MoveTargetNoticeShowsOnceInMoveModeOnly()
	{
		var m = Host.Build<MoveLimit_cho>();
		m.goNoticePop.SetActive(false);
		LevelPlayData.CurrentMode = 2;
		m.InitNotice();
		Host.Run(0.5f);
		// While the target is still "-", no notice appears.
		Assert.Equal("-", m.uPlayUI.targetText.text);
		Assert.False(m.goNoticePop.activeSelf);

		m.uPlayUI.targetText.text = "12";
		// Once the target text holds a value, the notice shows it on the next frame.
		Host.Step();
		Assert.True(m.goNoticePop.activeSelf);
		Assert.Equal("12", m.txtTarget.text);
		// The notice stays up for about 2.5 s and does not come back.
		Host.Run(2.4f);
		Assert.True(m.goNoticePop.activeSelf);
		Host.Run(0.2f);
		Assert.False(m.goNoticePop.activeSelf);
		Host.Run(1f);
		Assert.False(m.goNoticePop.activeSelf);

		// Star mode: never shown.
		LevelPlayData.CurrentMode = 1;
		m.uPlayUI.targetText.text = "7";
		m.InitNotice();
		Host.Run(0.5f);
		Assert.False(m.goNoticePop.activeSelf);
		// txtTarget keeps the move-mode value, so star mode never updates it.
		Assert.Equal("12", m.txtTarget.text);
	}

	static AdsTestControl Panel(AdsTestControl.ProviderType type)
	{
		var p = Host.Build<AdsTestControl>();
		p.providerType = type;
		return p;
	}

	[Fact]
	public void AdsTestPanelsLoadShowAndDestroy()
	{
		Host.LoadScene("AdsTest");
		Assert.IsType<AdsTestScene>(SceneScript.Current);
		var admob = Panel(AdsTestControl.ProviderType.Admob);
		var video = Panel(AdsTestControl.ProviderType.UnityAds_RewardedVideo);
		Host.Step();
		Assert.Equal("Admob", admob.nameText.text);
		// The panel reads NULL before any ad exists.
		Assert.Equal("NULL", admob.statusText.text);

		Click(admob.actionBtn);
		Host.Step();
		// Acting before a load fails with Show=False.
		Assert.Equal(" \nShow=False", admob.statusText.text);
		Click(admob.loadBtn);
		Host.Step();
		// The ad reports Loading on the click's frame and Loaded on the next frame.
		Assert.Equal(" Loading \nStartLoad=True", admob.statusText.text);
		Host.Step();
		Assert.Equal(" Loaded \nStartLoad=True", admob.statusText.text);
		Click(admob.actionBtn);
		Host.Step();
		Assert.Equal(" \nShow=True", admob.statusText.text);
		Host.Step();
		// The Finished result arrives one frame after the ad is shown.
		Assert.Equal(" \nShow=True / result=Finished", admob.statusText.text);
		Click(admob.destroyBtn);
		Host.Step();
		Assert.Equal("NULL", admob.statusText.text);

		Click(video.loadBtn);
		Host.Run(0.1f);
		// The rewarded video loads within 0.1 s.
		Assert.Equal(" Loaded \nStartLoad=True", video.statusText.text);
		Click(video.actionBtn);
		Host.Run(0.1f);
		Assert.Equal(" Loaded \nShow=True / result=Finished", video.statusText.text);
	}

	[Fact]
	public void BannerLoadsShowsAndIsRebuiltAfterShowing()
	{
		var banner = new BannerAd();
		Assert.False(banner.IsLoaded);
		// Show before a load returns false but starts a load, which completes at once.
		Assert.False(banner.Show(null));
		BannerView first = BannerView.Last;
		Assert.True(banner.IsLoaded);
		Host.Step();
		Assert.True(banner.Show(null));
		Assert.True(first.Shown);

		// Loading after a show destroys the shown view and creates a new one.
		Assert.True(banner.StartLoad());
		BannerView second = BannerView.Last;
		Assert.True(first.Destroyed);
		Assert.NotSame(first, second);
		Assert.False(second.Shown);
		// Loading again while the view is unshown reuses the same view.
		Assert.True(banner.StartLoad());
		Assert.Same(second, BannerView.Last);

		banner.Destroy();
		Assert.True(second.Destroyed);
		Assert.False(banner.IsLoaded);
	}
}
