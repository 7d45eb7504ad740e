/*
 * Shows a paged play guide with one image per GUIDE value. Init sets the title, the translated
 * message, the Prev and Next buttons and the image for the page, then hides the object; PopupGuide
 * shows it. The Prev and Next buttons step through Play, Star, Move and Twin by calling Init and
 * then PopupGuide.
 */
using UnityEngine;

public class GuideCtrl_cho : MonoBehaviour 
{
    public GUIDE curGuide = GUIDE.Null;

	public UnityEngine.UI.Text txtTitle;
	public UnityEngine.UI.Text txtMessage;

    public GameObject[] goImgGuides;

	public UnityEngine.UI.Button CloseBtn;
	public UnityEngine.UI.Button PrevBtn;
	public UnityEngine.UI.Button NextBtn;

	// Use this for initialization
	void Start () 
    {
		
	}

    public void Init(GUIDE guide)
    {
        LocalizedText localizedText = GetComponent<LocalizedText>();

        string keyOfTranslations = string.Empty;

        UnityEngine.UI.Text textForExplanation = txtMessage;

        // Null is rejected before curGuide changes. A Prev from Play or a Next from Twin maps to
        // Null, so the current page stays and PopupGuide only shows it again.
        if (guide == GUIDE.Null)
        {
            Debug.Log("guide should be initialized!");
            return;
        }
        else
        {
            curGuide = guide;
        }

		txtTitle.text = string.Empty;
		txtMessage.text = string.Empty;

        // Every image except the one at index 0 is hidden, and index 0 keeps whatever state it
        // had.
        for (int i = 0; i < goImgGuides.Length; i++)
        {
            if (i == 0)
                continue;

            goImgGuides[i].SetActive(false);
        }

        PrevBtn.gameObject.SetActive (true);
        NextBtn.gameObject.SetActive (true);

        // Play hides Prev and Twin hides Next to mark the ends of the sequence; Star and Move show
        // both.
        switch (curGuide)
        {
            case GUIDE.Null:
			txtTitle.text 		= "PLAY GUIDE";
			keyOfTranslations 	= string.Empty;
			break;
            case GUIDE.Play:
			txtTitle.text 		= "PLAY GUIDE";	
			keyOfTranslations 	= "Guide/play";
			PrevBtn.gameObject.SetActive (false);
			break;
            case GUIDE.Star:
			txtTitle.text 		= "STAR MODE";
			keyOfTranslations 	= "Guide/star";
			PrevBtn.gameObject.SetActive (true);
			NextBtn.gameObject.SetActive (true);
			break;
            case GUIDE.Move:
			txtTitle.text 		= "MOVE MODE";
			keyOfTranslations 	= "Guide/move";
			PrevBtn.gameObject.SetActive (true);
			NextBtn.gameObject.SetActive (true);
			break;
            case GUIDE.Twin:
			txtTitle.text 		= "TWIN MODE";
			keyOfTranslations 	= "Guide/twin";
			NextBtn.gameObject.SetActive (false);
			break;
        }

        // The message is filled only when a key was chosen; otherwise it stays empty from the
        // reset above.
        if (textForExplanation != null && string.IsNullOrEmpty(keyOfTranslations) == false)
        {
            textForExplanation.text = Translations.Instance.GetTextValue(keyOfTranslations);
        }

        Debug.Log("value : " + textForExplanation.text);
                
        if (curGuide != GUIDE.Null)
        {
			// Uses the enum's integer value as the index, so goImgGuides needs an entry for each
			// non-Null GUIDE value.
			goImgGuides [(int)(curGuide)].SetActive (true);
        }
            
        // Init always leaves the guide hidden; callers show it with PopupGuide.
        gameObject.SetActive(false);
    }

    public void PopupGuide()
    {
        gameObject.SetActive(true);
    }

	/// <summary>
	/// Hides only the Prev and Next buttons; unlike OnCloseBtn, it leaves the panel itself as it
	/// is.
	/// </summary>
	public void CloseButton () {
		PrevBtn.gameObject.SetActive (false);
		NextBtn.gameObject.SetActive (false);
	}

    #region BUTTON_ACTION
    public void OnCloseBtn()
    {
        gameObject.SetActive(false);
    }

    public void OnPrevBtn()
    {
        GUIDE prevGuide = GUIDE.Null;

        if (curGuide == GUIDE.Star)
            prevGuide = GUIDE.Play;
        
        if (curGuide == GUIDE.Move)
            prevGuide = GUIDE.Star;

        if (curGuide == GUIDE.Twin)
			prevGuide = GUIDE.Move;

        Init(prevGuide);
        PopupGuide();
    }
    public void OnNextBtn()
    {
        GUIDE nextGuide = GUIDE.Null;

        if (curGuide == GUIDE.Play)
            nextGuide = GUIDE.Star;

        if (curGuide == GUIDE.Star)
            nextGuide = GUIDE.Move;

        if (curGuide == GUIDE.Move)
            nextGuide = GUIDE.Twin;

        Init(nextGuide);
        PopupGuide();
    }
    #endregion
}
