/*
 * Drives the result screen: on activation it reads GameData's last result, picks the new-record or
 * cleared title, lights one bulb per star after a delay, shows the stage's star percentage or the
 * move count depending on mode, and reveals the UI. On deactivation it hides the UI and shows the
 * normal ad whose loading Start began.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameOverScene : GameSceneControl {
	public bool showInstant { get; set; }
	
	public ButtonControl playNextBtn;
	public TextControl titleText;
	public TextControl statusText;
	public UIShowHideGroup uiGroup;
	
	public BulbGroup lightBulbs;
	
	private LastGameResult gameResult;
	
	private void Start() {
		AdsHelper.normalAd.StartLoad();
	}
	
	public override void OnActiveScene() {
		if(IsActiveScene) {
			gameObject.GetComponent<CubePopupManager>().Init();
			
			gameResult = GameData.Instance.lastGameResult;
			AnalyticsUtil.OnStartScene("GameResult " + gameResult.Result.gameMode);
			
			// The level's stars before GameData.OnGameOver saved this result.
			bool isNewRecord = gameResult.Result.StarCount > gameResult.PrevNumStars;
			titleText.text = Translations.Instance.GetTextValue(isNewRecord ? "game result/new record" : "game result/level cleared");
			
			// Bulbs start dark on each activation; a failed result leaves them all off.
			lightBulbs.Value = 0;
			if(gameResult.Result.Succeeded) {
				StartCoroutine(LightOnAnimation(gameResult.Result.StarCount));
			}
			
			StageInfo stageInfo = LevelPlayData.GetStageInfo(LevelPlayData.CurrentMode, LevelPlayData.CurrentStage);
			if(LevelPlayData.IsStarMode(LevelPlayData.CurrentMode)) {
				string fmt = Translations.Instance.GetTextValue("game result/star mode fmt");
				// Integer percentage: 50 of 156 stars gives 5000 / 156 = 32.
				statusText.text = string.Format(fmt, 100 * stageInfo.collectedNumStars / stageInfo.allNumStars);
			}
			else {
				string fmt = Translations.Instance.GetTextValue("game result/move mode fmt");
				statusText.text = string.Format(fmt, gameResult.Result.MoveCount);
			}
			
			// The next-level button appears only after a success outside the level editor.
			playNextBtn.gameObject.SetActive(gameResult.Result.Succeeded && PlayScene.dataFromLevelEditor == null);
			
			// One-shot flag, cleared so the next activation animates again.
			if(showInstant) {
				showInstant = false;
				uiGroup.ShowInstant();
			}
			else {
				uiGroup.SetVisible(true);
			}
		}
		else {
			uiGroup.SetVisible(false);
			AdsHelper.normalAd.Show(null);
		}
	}
	
	private IEnumerator LightOnAnimation(int count) {
		// With three stars the bulbs light at 1.0, 1.5 and 2.0 seconds.
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < count; ++i) {
			yield return new WaitForSeconds(0.5f);
			lightBulbs.Value = i + 1;
			AudioFx.OnLightOn();
		}
	}
	
	public void OnHomeBtn() {
		MainScene.Load(playScene);
	}

	public void OnSelectStageBtn() {
		SelectLevelScene.Load(playScene);
	}
	
	public void OnShareBtn() {
	}
	
	public void OnGachaBtn() {
	}
	
}
