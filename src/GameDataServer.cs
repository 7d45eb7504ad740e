/*
 * Fetches level data for a listener, either over HTTP as JSON or from bundled Resources text
 * assets, and reports each outcome through the GameDataServerListener callbacks instead of return
 * values. Requests run as coroutines on the MonoBehaviour passed in, and the shared isLoading flag
 * admits one request at a time. With dataFromInternet set to false, listing levels fails at once
 * with "Disabled" and LoadLevel reads local assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface GameDataServerListener {
	void OnLoadLevelListFailed(string reason);
	void OnLoadLevelList(List<string> list);
	void OnLoadLevelFailed (int mode, int stage, int level, string reason);
	void OnLoadLevel (int mode, int stage, int level, GameLevelData data);
	void OnSaveLevelResult(bool successOrNot, string reason);
}

public class GameDataServer {
	private GameDataServerListener owner;
	private MonoBehaviour mb;
	
	public GameDataServer (GameDataServerListener owner, MonoBehaviour mb) {
		this.owner = owner;
		this.mb = mb;
	}
	
	/// <summary>
	/// Packs mode and stage into one number for the remote level id; mode 2, stage 5 gives 1005,
	/// which stays unique while stage is below 1000.
	/// </summary>
	public static int ModeAndStage(int mode, int stage) {
		return (mode - 1) * 1000 + stage;
	}
	
	private static readonly string gameId = "slidepuzzle";
	private static readonly string editKey = string.Empty;
	public static readonly bool dataFromInternet = false;
	
	/// <summary>
	/// Set when a request starts and cleared before its callback fires; public calls made while it
	/// is set return without any callback.
	/// </summary>
	private bool isLoading;
	public bool IsLoading {
		get { return isLoading; }
	}
	
	public static bool CanSave {
		get { return dataFromInternet; }
	}
	
	public void LoadLevelList() {
		if(isLoading) return;
		
		if(dataFromInternet) {
			isLoading = true;
			mb.StartCoroutine(LoadLevelListRt());
		}
		else {
			owner.OnLoadLevelListFailed("Disabled");
		}
	}
	
	private IEnumerator LoadLevelListRt() {
		string url = string.Format("https://levelserver.example/levels/game/{0}?format=json", gameId);
		Debug.Log(url);
		
		WWW w = new WWW(url);
		yield return w;
		
		isLoading = false;
		if(!string.IsNullOrEmpty(w.error)) {
			string reason = string.Format("{0}\n{1}", w.error, w.text);
			Debug.LogError(reason);
			owner.OnLoadLevelListFailed(reason);
		}
		else {
			List<string> list = new List<string>();
			
			// A body of the literal text "null" yields an empty list instead of being parsed.
			if(w.text != "null") {
				List<ResponseLevelInfo> raw_list = JsonIO.JsonReader.ReadFromString<List<ResponseLevelInfo>>(w.text);
				list.Capacity = raw_list.Count;
				
				// Each id begins with gameId plus one separator character, so the first
				// gameId.Length + 1 characters are dropped.
				foreach(ResponseLevelInfo r in raw_list) {
					// remove preceding game-name
					list.Add(r.id.Substring(gameId.Length + 1));
				}
			}
			owner.OnLoadLevelList(list);
		}
	}
	
	public void LoadLevel(int mode, int stage, int level) {
		if(isLoading) return;
		
		isLoading = true;
		mb.StartCoroutine(LoadLevelRt(mode, stage, level));
	}
	
	private IEnumerator LoadLevelRt(int mode, int stage, int level) {
		string dataString;
		if(dataFromInternet) {
			int modeAndStage = ModeAndStage(mode, stage);
			string url = string.Format("https://levelserver.example/levels/{0}-{1}-{2}?format=json", gameId, modeAndStage, level);
			Debug.Log (url);
			
			WWW w = new WWW(url);
			yield return w;
			
			isLoading = false;
			// A body starting with "failed:" counts as a failure even when the transfer reported
			// no error.
			if(!string.IsNullOrEmpty(w.error) || w.text.StartsWith("failed:")) {
				string reason = string.Format("{0}\n{1}", w.error, w.text);
				Debug.LogError(reason);
				owner.OnLoadLevelFailed(mode, stage, level, reason);
				yield break;
			}
			dataString = w.text;
		}
		else {
			// This branch has no yield, so Unity runs it inside StartCoroutine and the listener is
			// called before LoadLevel returns; clearing the flag first lets the listener start
			// another load from its callback.
			isLoading = false;
			
			// Two-digit path parts, e.g. mode 1, stage 3, level 7 gives "levels/01-03/07".
			string fileName = string.Format("levels/{0:00}-{1:00}/{2:00}", mode, stage, level);
			TextAsset dataAsset = Resources.Load<TextAsset>(fileName);
			if(dataAsset == null) {
				string reason = "File not found!";
				Debug.LogError(reason);
				owner.OnLoadLevelFailed(mode, stage, level, reason);
				yield break;
			}
			dataString = dataAsset.text;
		}
		// Parsing is two-stage: the envelope's data field holds a JSON string that is read again
		// as GameLevelData.
		ResponseLevelData response = JsonIO.JsonReader.ReadFromString <ResponseLevelData>(dataString);
		GameLevelData data = JsonIO.JsonReader.ReadFromString<GameLevelData>(response.data);
		owner.OnLoadLevel(mode, stage, level, data);
	}
	
	/// <summary>
	/// Returns quietly while a load runs; otherwise reports failure with "Disabled".
	/// </summary>
	public void SaveLevel(int mode, int stage, int level, GameLevelData data) {
		if(isLoading) return;
		owner.OnSaveLevelResult(false, "Disabled");
	}
}
