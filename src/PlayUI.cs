using UnityEngine;
using UnityEngine.UI;

public class PlayUI : MonoBehaviour {
	// The level's move target; "-" until the level is known.
	public Text targetText;
	
	void Awake() {
		targetText.text = "-";
	}
}
