/*
 * Fills in and drives one cube reward popup. Init stores the kind and id and finds the
 * CubePopupManager on the object tagged GAMEOVER. It then hides every mode panel and condition
 * text, lets the Popup_ method for the kind turn on its own panels and texts, and starts the gacha
 * animation. OK calls Succeeded, which grants the character, loads it into the scene's Box
 * objects, asks the manager for any next popup and destroys this one. Cancel asks for the next
 * popup without granting anything, and the notice button only destroys the popup.
 */
using UnityEngine;

public class CubePopupCtrl : MonoBehaviour 
{
	public CubePopupManager cubeMgr;

    public CUBEPOPUP cubeKind = CUBEPOPUP.NULL;                         //팝업창 종류 (강속 센형,별개수,큐브개수,획기적조건)
    int cubeId;

    public GachaCtrl_cho charGacha;

    public Transform trBox;

    public UnityEngine.UI.Text txtTitle;
    public UnityEngine.UI.Text txtCubeName;
    public UnityEngine.UI.Text txtMessage;
    public UnityEngine.UI.Text txtNoticeBtn;

    public GameObject goSpecialMode;
    public GameObject goGetMode;
    public GameObject goNoticeMode;

	public UnityEngine.UI.Text txtStarCondition;
	public UnityEngine.UI.Text txtJustCondition;
    public TextControl      descText;

    Vector3 charPos;

    public int CubeID
    {
        get { return cubeId; }
        set { cubeId = value; }
    }

    public void Init(CUBEPOPUP cubeKind, int cubeId)
    {
		// A NULL kind returns before anything is stored, hidden or animated.
		if (cubeKind == CUBEPOPUP.NULL) 
        {
			Debug.Log ("id is not assigned!");
			return;
		}

		this.cubeKind = cubeKind;
        CubeID = cubeId;

		// Without a GAMEOVER-tagged object there is no manager for Succeeded or Cancel to report
		// to, so the popup removes itself.
		GameObject goParent = GameObject.FindWithTag ("GAMEOVER");
		if (goParent == null) 
        {
			Debug.Log ("can't find gameobject(tag : GAMEOVER)");
			Destroy (gameObject);
			return;
		}
		cubeMgr = goParent.GetComponent<CubePopupManager> ();
		

        // Everything starts hidden so that only the case below decides what is visible. Kinds with
        // no case, such as EVENT_NOTICE, show none of these panels.
        goSpecialMode.SetActive(false);
        goGetMode.SetActive(false);
        goNoticeMode.SetActive(false);

		txtStarCondition.gameObject.SetActive (false);
		txtJustCondition.gameObject.SetActive (false);

        switch (cubeKind)
        {
            case CUBEPOPUP.SHARE:
            Popup_Share();
            break;
            case CUBEPOPUP.STAR:
            Popup_Star();
            break;
            case CUBEPOPUP.CUBE_NUM: 
            Popup_CubeNum();
            break;
            case CUBEPOPUP.CONDITION:
            Popup_Condition();
            break;
        }

        // Sound plays for every kind except EVENT_NOTICE, and the completion callback does
        // nothing.
        charGacha.GachaAnimation(cubeId, () => {},!(cubeKind == CUBEPOPUP.EVENT_NOTICE));
    }

    void Popup_Share()
    {
        txtTitle.text = "Special Cube!!";
        txtCubeName.text = "special";      
        txtMessage.text =   Translations.Instance.GetTextValue("cube/get_cube");

        goSpecialMode.SetActive(true);

        charPos = trBox.localPosition;
        trBox.localPosition = charPos;
    }
    void Popup_Star()
    {
        txtTitle.text = "Get Cube!!";
        txtCubeName.text = Translations.Instance.GetTextValue("cube/" + cubeId);
        txtMessage.text = Translations.Instance.GetTextValue("cube/congratulations");

		// nTargets is indexed from zero, so cube id 1 shows nTargets[0]. The id must therefore be
		// between 1 and nTargets.Length.
		txtStarCondition.text = Constants.nTargets [cubeId - 1].ToString ();

        goGetMode.SetActive(true);

		txtStarCondition.gameObject.SetActive (true);

        charPos = trBox.localPosition;
        trBox.localPosition = charPos;
    }
    void Popup_CubeNum()
    {
        txtTitle.text = "Get Cube!!";
        txtCubeName.text = Translations.Instance.GetTextValue("cube/" + cubeId);
        txtMessage.text = Translations.Instance.GetTextValue("cube/congratulations");

        SetConditionText(cubeId);

        goGetMode.SetActive(true);

        txtJustCondition.gameObject.SetActive (true);


        charPos = trBox.localPosition;
        trBox.localPosition = charPos;
    }
    void Popup_Condition()
    {
        txtTitle.text = "Get Cube!!";
        txtCubeName.text = Translations.Instance.GetTextValue("cube/" + cubeId);
        txtMessage.text = Translations.Instance.GetTextValue("cube/congratulations");
        
        SetConditionText(cubeId);

        goGetMode.SetActive(true);

		txtJustCondition.gameObject.SetActive (true);

        charPos = trBox.localPosition;
        trBox.localPosition = charPos;
    }

    /// <summary>
    /// Picks the goal text in order of priority. A positive cubeCount wins regardless of mode;
    /// otherwise mode "star" or "move" formats stage and level, and any other config clears the
    /// text. For example, cubeCount 5 always produces CubeGoalFmt formatted with 5.
    /// </summary>
    void SetConditionText(int id)
    {
        GameConfig.CharacterConfig config = CharListData.ConfigOf(id);

        if (config.cubeCount > 0)
        {
            string format = Translations.Instance.GetTextValue("CubeMission/CubeGoalFmt");
            descText.text = string.Format(format, config.cubeCount);
        }
        else if (config.mode == "star")
        {
            string format = Translations.Instance.GetTextValue("CubeMission/StarModeGoalFmt");
            descText.text = string.Format(format, config.stage, config.level);
        }
        else if (config.mode == "move")
        {
            string format = Translations.Instance.GetTextValue("CubeMission/MoveModeGoalFmt");
            descText.text = string.Format(format, config.stage, config.level);
        }
        else
        {
            descText.text = string.Empty;
        }
    }

    /// <summary>
    /// The character marked as owned is always cubeId, while id picks the current character and
    /// what the boxes load. OnOKBtn passes cubeId, so the two match.
    /// </summary>
    public void Succeeded(int id)
    {
        CharListData.SetHasCharacter(cubeId);
        CharListData.SetHasPopCharacter(cubeId);
        CharListData.CurCharacter = id;

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Play")
        {
            // In the Play scene every Box-tagged object gets the character, and each part call
            // passes whether that box is not a shadow object.
            var objsOfSetActiveBox = GameObject.FindGameObjectsWithTag("Box");

            for (int i = 0; i < objsOfSetActiveBox.Length; i++)
            {
                BoxControl box = objsOfSetActiveBox [i].GetComponent<BoxControl> ();

                if (box != null)
                {
                    box.LoadCharacter(id);
                    box.loadCharacterPart(id, !box.IsShadowObject);
                }
            }
        }

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main")
        {
            // In the Main scene only the single object returned for the Box tag is updated; it
            // also shows its part items and gets a part scale of 0.15.
            GameObject objOfSetActiveBox = GameObject.FindGameObjectWithTag("Box");

            BoxControl box = objOfSetActiveBox.GetComponent<BoxControl> ();

            if (box != null)
            {
                box.LoadCharacter (id);
                box.loadCharacterPart(id, !box.IsShadowObject);
                box.visiblePartItem(true);
                box.SetCharacterPartScaleValue (0.15f);
            }
        }

        // The manager checks for the next popup before this one is destroyed, so a following popup
        // opens immediately if one is due.
        cubeMgr.SetCondition ();

        Destroy (gameObject);
    }



    #region BUTTON_ACTION
    public void OnFBBtn()
    {
        // Expects a ShareManager_cho component on this same object.
        GetComponent<ShareManager_cho>().ShareLinktoFB(cubeId);
    }

    public void OnOKBtn()
    {
        Succeeded(cubeId);
    }

    /// <summary>
    /// Closes without granting anything and without asking the manager for another popup.
    /// </summary>
    public void OnNoticeBtn()
    {
        Destroy(gameObject);
    }

    public void OnCancelBtn()
    {
        cubeMgr.SetCondition ();
        Destroy(gameObject);
    }
    #endregion
}
