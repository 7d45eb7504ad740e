/*
 * Tests the character screen and the character reward data. It covers the carousel and info panel
 * after a scene load, dragging and release, each kind of unlock goal, the back key, the gacha
 * animation timing, and the order in which reward popups come. State is built through
 * LevelPlayData clears and CharListData ownership calls. Scene loads and animations advance only
 * through Host.Step and Host.Run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class CharactersTests : GameTest
{
	/// <summary>
	/// Each cleared level gives stars, so Clear(1, 4) earns 12 at the default of 3 each.
	/// </summary>
	static void Clear(int mode, int levels, int stars = 3)
	{
		for (int l = 1; l <= levels; l++)
			LevelPlayData.OnLevelCleared(mode, 1, l, new GameResult { Succeeded = true, StarCount = stars, MoveCount = 9 });
	}

	// The box of the carousel slot at x (items are 200 apart).
	static BoxControl At(CharListUI ui, float x)
	{
		// Matches within 5 units of x and gives null when no item is near that slot.
		var item = ui.GetComponentsInChildren<CharItemOfList>().FirstOrDefault(i => Mathf.Abs(i.transform.localPosition.x - x) < 5);
		return item == null ? null : item.boxControl;
	}

	[Fact]
	public void CharactersScreenShowsBrowsesAndPlays()
	{
		Clear(1, 1);
		CharListData.SetHasCharacter(3);
		CharListData.SetHasCharacter(30);
		CharListData.CurCharacter = 3;
		GameObject root = null;
		// Runs as the Characters scene is built, before the first step, and sets item2 one slot
		// (200) to the right.
		Host.OnSceneBuilt = (n, r) => {
			if (n != "Characters") return;
			root = r;
			r.GetComponentsInChildren<CharListUI>(true)[0].item2.transform.localPosition = new Vector3(200, 0, 0);
		};
		Host.LoadScene("Characters");
		Host.Step();

		var s = root.GetComponent<CharactersScene>();
		var list = s.charList;
		var ui = list.charListUI;
		var info = list.charInfoUI;
		Assert.Equal("3", s.starCountText.text);
		// Owning 3 and 30 makes 2 of 41.
		Assert.Equal("2<size=30>/41</size>", s.charCountText.text);
		Assert.True(s.gachaBtn.gameObject.activeSelf);
		Assert.Equal("Pebble", info.nameText.text);
		Assert.False(info.lockedUi.gameObject.activeSelf);
		Assert.True(list.playBtn.gameObject.activeSelf);
		Assert.Equal(3, At(ui, 0).CharacterId);

		// Dragging left by 1.45 items moves the carousel; the selection changes on release only.
		var trigger = list.GetComponent<EventTrigger>();
		// -290 is 1.45 slots of 200. Character 3 follows the drag to -290, and slot 0 stays empty
		// until release.
		trigger.OnDrag(new PointerEventData { delta = new Vector2(-290, 0) });
		Host.Step();
		Assert.Null(At(ui, 0));
		Assert.Equal(3, At(ui, -290).CharacterId);
		Assert.Equal("Pebble", info.nameText.text);

		trigger.OnEndDrag(new PointerEventData());
		// After release the carousel settles on whole slots: 3 ends one slot left at -200, and the
		// next character is selected.
		Host.Run(1);
		Assert.Equal(0, At(ui, 0).CharacterId);     // 4 is locked: the plain preview
		Assert.Equal(3, At(ui, -200).CharacterId);
		Assert.Equal("Bubble", info.nameText.text);
		Assert.True(info.lockedUi.gameObject.activeSelf);
		Assert.Equal("60", info.starCount.text);
		Assert.Equal("", info.descText.text);
		Assert.False(list.playBtn.gameObject.activeSelf);

		string Goal(int id) { ui.CurrentSelection = id; return info.descText.text; }
		Assert.Equal("Collect 5 cubes", Goal(17));
		Assert.Equal("Clear star mode 1-20", Goal(21));
		Assert.Equal("Clear move mode 1-20", Goal(24));
		Assert.Equal("?", Goal(41));
		Assert.Equal("Gacha only", Goal(1));
		Assert.Equal("", info.starCount.text);
		Assert.False(list.playBtn.gameObject.activeSelf);

		// Once every gacha character is owned the gacha button goes.
		var left = new List<int>();
		CharListData.GetGachables(left);
		foreach (var id in left) CharListData.SetHasCharacter(id);
		s.UpdateView();
		Assert.False(s.gachaBtn.gameObject.activeSelf);
		// 17 are owned after adding the remaining gacha list to 3 and 30, so that list held 15.
		Assert.Equal("17<size=30>/41</size>", s.charCountText.text);

		ui.CurrentSelection = 30;
		Assert.True(list.playBtn.gameObject.activeSelf);
		list.playBtn.Button.OnPointerClick(new PointerEventData());
		Host.Run(2);
		Assert.Equal("SelectStage", SceneManager.GetActiveScene().name);
		Assert.Equal(30, CharListData.CurCharacter);
	}

	[Fact]
	public void BackKeyRunsTheStoredBackActionOnceThenGoesToMain()
	{
		Host.LoadScene("Main");
		int backs = 0;
		// The first Escape runs the stored back action and stays on Characters. The second goes to
		// Main without running it again.
		CharactersScene.Load(SceneScript.Current, prev => backs++);
		Host.Run(1);
		Assert.IsType<CharactersScene>(SceneScript.Current);
		Host.PressKey(KeyCode.Escape);
		Host.Run(1);
		Assert.Equal(1, backs);
		Assert.Equal("Characters", SceneManager.GetActiveScene().name);
		Host.PressKey(KeyCode.Escape);
		Host.Run(1);
		Assert.Equal(1, backs);
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void GachaAnimationRunsItsSequenceThenCallsBack()
	{
		var g = Host.Build<CharGachaControl>();
		var origin = g.giftImg.transform.localPosition;
		Host.Step();
		bool done = false;
		var at = Vector3.one;
		g.GachaAnimation(7, () => { done = true; at = g.giftImg.transform.localPosition; });
		Host.Run(1);
		Assert.True(g.boxControl.gameObject.activeSelf);
		Assert.Equal(7, g.boxControl.CharacterId);
		Assert.True(g.shineImg.enabled);
		Assert.False(g.giftImg.enabled);
		// Run(1) plus Run(5.5) is 6.5 seconds with the callback still pending, and one more
		// second, 7.5 in all, ends the sequence.
		Host.Run(5.5f);
		Assert.False(done);
		Host.Run(1);
		Assert.True(done);
		Assert.True(at == origin);
		Assert.False(g.boxControl.gameObject.activeSelf);
		Assert.True(g.giftImg.enabled);
		Assert.Equal(0, g.particlesImg.color.a);
		Assert.Equal(0, g.shineImg.color.a);
	}

	[Fact]
	public void RewardsComeInIdOrderOncePerPopup()
	{
		for (int id = 1; id <= 41; id++) {
			var c = CharListData.ConfigOf(id);
			if (c.starCount > 0) Assert.Equal(Constants.nTargets[id - 1], c.starCount);
			Assert.NotEqual("cube/" + id, Translations.Instance.GetTextValue("cube/" + id));
		}
		var none = new CubeInfo(CUBEPOPUP.NULL, 0);
		Assert.Equal(none, CharListData.GetUpdateData());

		Clear(1, 4);                                      // 12 stars
		// 12 stars reach the star goal of character 2. Once it is owned and its popup is marked
		// shown, nothing is due.
		Assert.Equal(new CubeInfo(CUBEPOPUP.STAR, 2), CharListData.GetUpdateData());
		CharListData.SetHasCharacter(2);
		CharListData.SetHasPopCharacter(2);
		Assert.Equal(none, CharListData.GetUpdateData());

		foreach (var id in new[] { 0, 25, 29, 30, 31 }) CharListData.SetHasCharacter(id);
		Assert.Equal(5, CharListData.GetNumCharactersCollected());   // 0 is not a collected one
		// Five collected reach character 17's goal, Collect 5 cubes.
		Assert.Equal(new CubeInfo(CUBEPOPUP.CUBE_NUM, 17), CharListData.GetUpdateData());
		CharListData.SetHasPopCharacter(17);

		Clear(2, 20, 0);                                  // move 1-20 cleared, no stars
		// Move mode 1-20 cleared with no stars meets character 24's condition.
		Assert.Equal(new CubeInfo(CUBEPOPUP.CONDITION, 24), CharListData.GetUpdateData());
		CharListData.SetHasPopCharacter(24);
		Assert.Equal(none, CharListData.GetUpdateData());
	}

	[Fact]
	public void GachablesAreUnownedGachaOnlyCharacters()
	{
		var left = new List<int>();
		// 16 characters start as gachable. 41, 2, 17 and 24 have other goals, shown in the screen
		// test, and are left out.
		Assert.Equal(16, CharListData.GetGachables(left));
		Assert.Equal(16, left.Count);
		Assert.Contains(25, left);
		Assert.DoesNotContain(41, left);
		Assert.DoesNotContain(2, left);
		Assert.DoesNotContain(17, left);
		Assert.DoesNotContain(24, left);
		CharListData.SetHasCharacter(25);
		Assert.Equal(15, CharListData.GetGachables(null));
	}
}
