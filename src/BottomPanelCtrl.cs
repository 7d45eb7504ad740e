/*
 * At start, moves this panel's local position by the offset from Constants.SetBarHeight, and moves
 * the optional goFix object by the same offset in the opposite direction.
 */
using UnityEngine;

public class BottomPanelCtrl : MonoBehaviour
{
	public GameObject goFix;

	RectTransform rect;
	Vector3 originPos;
	Vector3 targPos;

	// Use this for initialization
	void Start ()
	{
		rect = GetComponent<RectTransform> ();
        originPos = rect.localPosition;
		targPos = originPos + Constants.SetBarHeight ();
		rect.localPosition = targPos;

		if (goFix != null) 
		{
			RectTransform rFix = goFix.GetComponent<RectTransform> ();
			Vector3 localPos = rFix.localPosition;
			localPos -= Constants.SetBarHeight ();
			rFix.localPosition = localPos;
		}
	}
}
