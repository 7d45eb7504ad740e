using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of bulbs: the first Value child Images are lit (enabled), the rest off.
/// </summary>
public class BulbGroup : MonoBehaviour {
	private int value;
	
	public int Value {
		get { return value; }
		set {
			this.value = value;
			for(int i = 0; i < transform.childCount; ++i) {
				Image bulb = transform.GetChild(i).GetComponent<Image>();
				if(bulb != null) bulb.enabled = i < value;
			}
		}
	}
}
