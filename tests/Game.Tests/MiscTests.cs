/*
 * Tests smaller pieces: the debug log scene, the common UI popups, coupon entry and its item
 * codes, push notification delivery, the animated number, several UI motion components, and the
 * platform-conditional and helper components. Android calls are checked through the list recorded
 * on AndroidJavaClass.currentActivity, and LastCall sees only its newest entry. Timed effects are
 * checked by advancing Host time and reading positions, alpha or shown values at chosen moments.
 */
using System.Collections.Generic;
using System.Linq;
using PrefabEvolution;
using PushService;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MiscTests : GameTest
{
	/// <summary>
	/// Last throws if no call has been recorded.
	/// </summary>
	static KeyValuePair<string, object[]> LastCall() { return AndroidJavaClass.currentActivity.calls.Last(); }

	[Fact]
	public void DebugSceneListsTheLogSinceStartAndClears()
	{
		Host.LoadScene("CommonUi");
		Debug.Log("at start");
		// The hook gives the row template a Text, so every log row shows its line.
		Host.OnSceneBuilt = (n, root) => root.GetComponent<DebugScene>().logList.itemTemplate.AddComponent<Text>();
		Host.LoadScene("Debug");
		Host.Step();
		var scene = (DebugScene)SceneScript.Current;
		string[] rows = scene.logList.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
		// There is one row per history entry, with the oldest first.
		Assert.Equal(LogHistory.Instance.Count, rows.Length);
		Assert.Equal("at start", rows[0]);
		scene.OnClearLogsBtn();
		// Clearing empties both the list and the history.
		Assert.Empty(scene.logList.GetComponentsInChildren<Text>());
		Assert.Equal(0, LogHistory.Instance.Count);
	}

	[Fact]
	public void CommonUiLoadingPopupAndLogPopup()
	{
		Host.LoadScene("CommonUi");
		var scene = (CommonUiScene)SceneScript.Current;
		scene.OnShowLoadingPopup();
		Assert.Same(scene.popupCanvas.transform, GameObject.Find("LoadingPopup").transform.parent);
		scene.OnHideLoadingPopup();
		Assert.Null(GameObject.Find("LoadingPopup"));
		scene.OnShowLoadingPopup();
		// The loading popup removes itself after about 5 s: it is still there at 4.9 s and gone by
		// 5.1 s.
		Host.Run(4.9f);
		Assert.NotNull(GameObject.Find("LoadingPopup"));
		Host.Run(0.2f);
		Assert.Null(GameObject.Find("LoadingPopup"));

		Debug.Log("first line");
		scene.OnLogsBtn();
		GameObject popup = GameObject.Find("LogViewPopup");
		Assert.Same(scene.popupCanvas.transform, popup.transform.parent);
		// Carriage returns are dropped so the line-ending style does not matter.
		Assert.Contains("first line\n", popup.GetComponentsInChildren<Text>()[0].text.Replace("\r", ""));
		// The first button closes the log popup.
		popup.GetComponentsInChildren<Button>()[0].OnPointerClick(new PointerEventData());
		Assert.Null(GameObject.Find("LogViewPopup"));
	}

	[Fact]
	public void CouponPopupSendsCodeAndGrantsItems()
	{
		var coupon = Host.Build<CouponManager>();
		Host.Step();
		Assert.False(coupon.btnCoupon.gameObject.activeSelf);
		Assert.False(coupon.goPop.activeSelf);
		coupon.PressCouponBtn();
		Assert.True(coupon.goBG.activeSelf && coupon.goPop.activeSelf);
		coupon.inputCoupon.text = "ABCD-1234";
		coupon.PressOK();
		// The code goes to the Android side as useCoupon with the device identifier, and the popup
		// stays open.
		Assert.Equal("useCoupon", LastCall().Key);
		Assert.Equal(new object[] { "ABCD-1234", SystemInfo.deviceUniqueIdentifier }, LastCall().Value);
		Assert.True(coupon.goPop.activeSelf);
		coupon.PressCancel();
		Assert.False(coupon.goBG.activeSelf || coupon.goPop.activeSelf);

		int hints = LevelPlayData.HintCount;
		coupon.provideItem_Code("H_10");
		coupon.provideItem_Code("H_50");
		// H_10 and H_50 together add 60 hints.
		Assert.Equal(hints + 60, LevelPlayData.HintCount);
		foreach (var c in new[] { "C_Factory", "C_SandStone", "C_Maya" }) coupon.provideItem_Code(c);
		// The three C_ codes grant characters 25, 27 and 28.
		Assert.True(CharListData.HasCharacter(25) && CharListData.HasCharacter(27) && CharListData.HasCharacter(28));
		int owned = CharListData.GetNumCharactersCollected();
		coupon.provideItem_Code("H_99");
		Assert.Equal(hints + 60, LevelPlayData.HintCount);
		// An unknown code changes neither hints nor characters.
		Assert.Equal(owned, CharListData.GetNumCharactersCollected());
	}

	[Fact]
	public void OpenedPushNotificationReachesSubscriber()
	{
		var got = new List<Dictionary<string, object>>();
		PushServiceMgr.Instance.StartInit();
		var data = new Dictionary<string, object> { { "cube", 25 } };
		OneSignal.OpenNotification(data);
		PushServiceMgr.Instance.OnPostPushOpened += s => got.Add(s.dic);
		OneSignal.OpenNotification(data);
		// Only the opening after subscribing is delivered, and it passes on the same dictionary.
		Assert.Same(data, Assert.Single(got));
	}

	/// <summary>
	/// Records every whole value shown and the largest absolute animation offset.
	/// </summary>
	class NumberLabel : MonoBehaviour
	{
		public AnimatableNumberUi number;
		public List<int> shown = new List<int>();
		public float maxWobble;
		void Awake()
		{
			number = new AnimatableNumberUi(this);
			number.onIntValueChanged = v => shown.Add(v);
			number.onUpdateAnimation = f => maxWobble = Mathf.Max(maxWobble, Mathf.Abs(f));
		}
		void Update() { number.Update(Time.deltaTime); }
	}

	[Fact]
	public void NumberShowsFirstValueThenCountsWithWobble()
	{
		var label = new GameObject("n").AddComponent<NumberLabel>();
		label.number.SetValue(0);
		// The first value is shown at once, with no counting.
		Assert.Equal(new[] { 0 }, label.shown);
		Host.Step();
		label.number.SetValue(100);
		Host.Run(0.25f);
		int mid = label.shown.Last();
		// Counting to 100 passes through values in between after 0.25 s and ends on 100 by 0.75 s.
		Assert.InRange(mid, 1, 99);
		Host.Run(0.5f);
		Assert.Equal(100, label.shown.Last());
		Assert.True(label.shown.Count > 5);
		// The wobble offset reaches beyond 0.3 during the count.
		Assert.True(label.maxWobble > 0.3f);
	}

	[Fact]
	public void UiMotionComponents()
	{
		var bob = Host.Build<UIFx>();
		bob.time = 1;
		Host.Run(0.25f);
		// With time 1, the object is above 0.09 at 0.25 s and below −0.09 at 0.75 s.
		Assert.True(bob.transform.localPosition.y > 0.09f);
		Host.Run(0.5f);
		Assert.True(bob.transform.localPosition.y < -0.09f);

		var root = new GameObject("fx").GetComponent<RectTransform>();
		TextFx.CreateFx(root, Vector3.zero, "+3", Color.red);
		Text text = root.GetComponentsInChildren<Text>()[0];
		Assert.Equal("+3", text.text);
		var cg = text.GetComponent<CanvasGroup>();
		Vector3 start = text.transform.localPosition;
		Host.Run(0.3f);
		// The floating text rises and fades, then removes itself by 0.55 s.
		Assert.InRange(cg.alpha, 0.3f, 0.9f);
		Assert.True(text.transform.localPosition.y > start.y);
		Host.Run(0.25f);
		Assert.Equal(0, root.childCount);

		var toggle = new GameObject("t").AddComponent<Toggle>();
		toggle.graphic = new GameObject("check").AddComponent<Image>();
		toggle.gameObject.AddComponent<ToggleControl>();
		toggle.isOn = false;
		// ToggleControl drives the check graphic's CanvasGroup alpha from isOn: 0 when off, 1 when
		// on.
		Assert.Equal(0, toggle.graphic.GetComponent<CanvasGroup>().alpha);
		toggle.isOn = true;
		Assert.Equal(1, toggle.graphic.GetComponent<CanvasGroup>().alpha);

		var panel = Host.Build<BottomPanelCtrl>();
		Host.Step();
		// The panel sits at the bar height, above zero, while goFix stays at the world origin.
		Assert.Equal(Constants.SetBarHeight(), panel.transform.localPosition);
		Assert.True(panel.transform.localPosition.y > 0);
		Assert.Equal(Vector3.zero, panel.goFix.transform.position);

		var shadow = Host.Build<ShadowControl>();
		shadow.SetShadowPosition(2);
		// An argument of 2 gives local (0, 1, 0), and −2 gives zero.
		Assert.Equal(Vector3.up, shadow.transform.localPosition);
		shadow.SetShadowPosition(-2);
		Assert.Equal(Vector3.zero, shadow.transform.localPosition);
	}

	[Fact]
	public void SmallComponents()
	{
		foreach (var flag in new[] { "openMarketOnly", "localMarketOnly", "androidOnly", "iosOnly" })
		{
			// Each iteration captures its own flag and sets it through reflection before the
			// component runs.
			Host.OnSceneBuilt = (n, r) => typeof(ConditionalEnabler).GetField(flag).SetValue(r.GetComponent<ConditionalEnabler>(), true);
			var enabler = Host.Build<ConditionalEnabler>();
			// Only openMarketOnly and androidOnly leave the target active here.
			Assert.Equal(flag == "openMarketOnly" || flag == "androidOnly", enabler.targetObject.activeSelf);
		}

		var version = new GameObject("v").AddComponent<Text>();
		version.gameObject.AddComponent<CurrentVersionText>();
		Host.Step();
		Assert.Equal("1.88", version.text);

		var go = new GameObject("w");
		var wrapper = new GameObjectWrapper(go);
		wrapper.m_IsActive = false;
		// Setting m_IsActive to false deactivates the wrapped object.
		Assert.False(go.activeSelf);
		go.hideFlags = HideFlags.NotEditable;
		go.HideFlagsSet(HideFlags.HideInHierarchy | HideFlags.DontSaveInBuild, true);
		go.HideFlagsSet(HideFlags.DontSaveInBuild, false);
		// Flags are added or removed one at a time: NotEditable stays, HideInHierarchy is added,
		// and DontSaveInBuild is added and then removed.
		Assert.Equal(HideFlags.NotEditable | HideFlags.HideInHierarchy, go.hideFlags);

		AndroidManager.Release();
		AndroidManager.AndroidCall("showToast", "hi");
		// A call made after Release is still recorded.
		Assert.Equal("showToast", LastCall().Key);
	}
}
