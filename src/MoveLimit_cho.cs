/*
 * Checks every frame whether to show a notice with the move target. In mode 1 the notice is kept
 * hidden. Otherwise each InitNotice call allows the notice to show once, copying PlayUI's target
 * text as soon as it is no longer "-". The notice hides after 2.5 real-time seconds or when
 * btnNotice is pressed.
 */
using UnityEngine;
using System.Collections;

public class MoveLimit_cho : MonoBehaviour 
{
    public GameObject goNoticePop;
    public PlayUI uPlayUI;
    public UnityEngine.UI.Text txtTarget;

    bool isInit = false;

	// Use this for initialization
	void Start () 
    {
	}

	// Update is called once per frame
	void Update () 
    {
        CheckTargetMove();
	}

    public void InitNotice()
    {
        isInit = true;
    }

    void CheckTargetMove()
    {
        if (LevelPlayData.CurrentMode == 1)
        {
            goNoticePop.SetActive(false);
            return;
        }

        if (uPlayUI.targetText.text == "-")
            return;

        if (isInit == false)
            return;

        isInit = false;

        Debug.Log("target move : " + uPlayUI.targetText.text);

		txtTarget.text = uPlayUI.targetText.text;
        goNoticePop.SetActive(true);

        StartCoroutine("PopNotice");
    }

    IEnumerator PopNotice()
    {
        // A real-time wait, so the notice still closes when the time scale is 0.
        yield return new WaitForSecondsRealtime(2.5f);
        goNoticePop.SetActive(false);
    }

    public void btnNotice()
    {
        goNoticePop.SetActive(false);
    }
}
