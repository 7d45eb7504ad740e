/*
 * Shows CurrentBundleVersion.version in this object's Text, also in the editor through
 * ExecuteInEditMode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CurrentVersionText : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Text text = GetComponent<Text> ();

		if (text) 
		{
			text.text = CurrentBundleVersion.version;
		}
	}  
}
