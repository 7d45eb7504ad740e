/*
 * Moves the star marker and sizes the bar to the fraction curStar/tarStar of the distance between
 * the start and end markers. For example, 5 of 10 with markers 200 apart puts the star at x 100
 * and makes the bar 100 wide.
 */
using UnityEngine;

public class NextCube_cho : MonoBehaviour 
{
	public Transform trStar;
	public Transform trBar;
    public Transform trCanvasPopup;
    public Transform trStartPos;
    public Transform trEndPos;

    public void SetStarPos(float curStar, float tarStar)
    {
        float fEndX     = trEndPos.localPosition.x - trStartPos.localPosition.x;
        float fPosX     = (curStar / tarStar) * fEndX;
        float fSizeY    = trBar.GetComponent<RectTransform>().sizeDelta.y;
        
        trStar.GetComponent<RectTransform>().anchoredPosition = new Vector2(fPosX, 0);
        trBar. GetComponent<RectTransform>().sizeDelta        = new Vector2(fPosX, fSizeY);
    }
}
