using UnityEngine;

/// <summary>
/// One screen of the play scene; the play scene sets IsActiveScene and calls OnActiveScene when it switches screens.
/// </summary>
public class GameSceneControl : MonoBehaviour {
	public PlayScene playScene;
	
	public bool IsActiveScene { get; set; }
	
	public virtual void OnActiveScene() {
	}
}
