/*
 * Shows one adjustable number, selected by dataConfig, with a title and up and down buttons. Start
 * loads the value from the matching source (stars, stage, level, test day or test hour) and hooks
 * up the buttons. Each click changes only this local value by nIncresePerClick; other code reads
 * it through GetDataConfig.
 */
using UnityEngine;

public class DataConfigCtrl_cho : MonoBehaviour 
{
    public DATACONFIG dataConfig = DATACONFIG.NULL;

    int value;
    
	public UnityEngine.UI.Text txtTitle;
	public UnityEngine.UI.Text txtContents;
	public ButtonControl btnUp;
	public ButtonControl btnDown;

    public int nIncresePerClick;

    public void SetDataConfig(int v)
    {
        value = v;
    }

    public int GetDataConfig()
    {
        return value;
    }    

	// Use this for initialization
	void Start () 
	{
		btnUp.OnClick(OnUpBtn);
		btnDown.OnClick(OnDownBtn);

        txtTitle.text = dataConfig.ToString();

        // Kinds without a case keep the current value, which is 0 unless SetDataConfig ran first.
        switch (dataConfig)
        {
            case DATACONFIG.STAR:   SetDataConfig(LevelPlayData.GetNumStarsCollected());break;
            case DATACONFIG.STAGE:  SetDataConfig(LevelPlayData.CurrentStage);break;
            case DATACONFIG.LEVEL:  SetDataConfig(LevelPlayData.CurrentLevel);break;
            case DATACONFIG.DAY:    SetDataConfig((int)GameData.Instance.TestInt_Day);break;
            case DATACONFIG.HOUR:   SetDataConfig((int)GameData.Instance.TestInt_Hour);break;
        }        

		txtContents.text = GetDataConfig().ToString();
	}

	public void OnUpBtn()
	{
		value += nIncresePerClick;
		txtContents.text = value.ToString ();
        Debug.Log("value : " + value);
	}

	public void OnDownBtn()
	{
        value -= nIncresePerClick;

        // Values below zero are clamped to 0, while the up button has no upper limit.
        if (value <= 0)
            value = 0;
        
		txtContents.text = value.ToString ();
		Debug.Log ("value : " + value);
	}
}
