/*
 * Runs a coupon entry popup. PressCouponBtn shows the dark background and the popup, and
 * PressCancel hides them. PressOK sends the typed code and the device's unique identifier through
 * AndroidManager.AndroidCall("useCoupon"). provideItem_Code and provideItem_Count take string
 * replies whose log text says they come from Android; provideItem_Code turns an item code into a
 * reward.
 */
using UnityEngine;

public class CouponManager : MonoBehaviour 
{
    public UnityEngine.UI.InputField inputCoupon;
    public UnityEngine.UI.Button btnCoupon;                 //code num 입력 버튼 (추후 없어도됨)
    public GameObject goBG;                                 //code num 팝업창을 띄우기 전에 배경 검게 만들어주는 패널
    public GameObject goPop;                                //code num 팝업창

    string sGameID = string.Empty;
    string sCoupon = string.Empty;

    // Use this for initialization
    void Start()
    {
        // The coupon button starts hidden and the popup starts closed; PressCouponBtn is the only
        // method here that opens it.
        btnCoupon.gameObject.SetActive(false);
        SetActive_Coupon(false);

        // The identifier is read once here, and every PressOK sends it together with the typed
        // code.
        sGameID = SystemInfo.deviceUniqueIdentifier;
    }

    void SetActive_Coupon(bool v)
    {
        goBG.SetActive(v);
        goPop.SetActive(v);
    }

    public void PressCouponBtn()
    {
        SetActive_Coupon(true);
    }

    public void PressOK()
    {
        sCoupon = inputCoupon.text;

        Debug.Log("@dev : start pressOk() method (coupon num : " + sCoupon + ", game ID : " + sGameID + " )");

        AndroidManager.AndroidCall("useCoupon", sCoupon, sGameID);

        Debug.Log("@dev : end pressOk() method");
    }

	public void PressCancel()
	{
		SetActive_Coupon (false);
	}

    public void provideItem_Code(string itemCode)
    {
        Debug.Log ("@dev : provideItem_Code is called by android " + itemCode);

		// H_ codes add that many hints, and C_ codes unlock one character at a fixed index (for
		// example, C_Maya unlocks 28). Any other code is only logged.
		switch (itemCode) 
        {
            case "H_10":
            LevelPlayData.AddHintCount(10);
            break;
            case "H_50":
            LevelPlayData.AddHintCount(50);
            break;
            case "C_Factory":
            CharListData.SetHasCharacter(25,true);
            break;
            case "C_SandStone":
            CharListData.SetHasCharacter(27, true);
            break;
            case "C_Maya":
            CharListData.SetHasCharacter(28, true);
            break;
            default:
            Debug.Log("incorrect item code");
            break;
		}
    }

    public void provideItem_Count(string itemCount)
    {
        // Only the exact string "1" takes the else branch; anything else, including other numbers,
        // logs the warning. Neither branch grants a reward.
        if (itemCount != "1") 
        {
            //unity의 parsing method는 used_count 키값에 들어있는 value가 '0'으로 인식하고 넘어감!! <- "1"이라면 이미 식별이 끝난 쿠폰번호 (provideItem_Code()를 통해 처리가능한 코드가 들어옴)
            Debug.Log ("@dev : !!!itemCount is more than 1");
        } 
        else 
        {
            Debug.Log ("@dev : provideItem_Count is called by android " + itemCount);  
        }

    }
}
