/*
 * Decides when cube reward popups open, and keeps the star progress bar toward the next cube
 * target up to date. Init refreshes the bar, resets the pending list, checks for a popup and then
 * raises the last-checked star count. SetCondition first offers special cube 41 when a share star
 * threshold has just been crossed, and otherwise the entry from CharListData.GetUpdateData. Each
 * popup's OK and Cancel call SetCondition again, so one popup can follow another.
 */
using UnityEngine;
using System.Collections.Generic;

public struct CubeInfo
{

    public CubeInfo(CUBEPOPUP cubeKind, int cubeId)
    {
        this.cubeKind = cubeKind;
        this.cubeId = cubeId;
    }

    public CUBEPOPUP cubeKind;
    public int cubeId;
}


public class CubePopupManager : MonoBehaviour {

    public NextCube_cho nextCube;
    /// <summary>
    /// Only Init creates this list, so Init has to run before either AddCubePopup overload.
    /// </summary>
    List<CubeInfo> cubeInfoList;
    /// <summary>
    /// Static, so the count is shared by all instances; 0 means no count has been recorded yet.
    /// </summary>
    static int lastCheckStarCount = 0;
    public Transform trCanvasPopup;

    public void AddCubePopup(CubeInfo info)
    {
        cubeInfoList.Add(info);
    }

    public void AddCubePopup(CUBEPOPUP cubeKind, int cubeId)
    {
        cubeInfoList.Add(new CubeInfo(cubeKind, cubeId));
    }

    void Start () 
    {
        SetNextCube();
    }

    public void Init()
    {
        SetNextCube();

        cubeInfoList = new List<CubeInfo>();

        SetCondition();

        SetLastStarCount(LevelPlayData.GetNumStarsCollected());
    }

    /// <summary>
    /// Returns a one-based band index: one more than the last i, starting from 1, whose target the
    /// star count reaches, or 1 if none. For example, with targets {0,10,20} and 15 stars, i=1
    /// matches and gives 2, and i=2 fails, so the result is 2.
    /// </summary>
    int SetCurTargetIdx(int nStarNum)
    {
        int idx = 1;

        for (int i = 1; i < Constants.nTargets.Length; i++)
        {
            if (nStarNum >= Constants.nTargets[i])
                idx = i + 1;
        }

        return idx;
    }

    void SetNextCube()
    {
        if (nextCube == null)
            return;

        int curStarNum  = LevelPlayData.GetNumStarsCollected();
        // Clamping to Length-1 keeps both curTarget and curTarget-1 inside the array. For example,
        // with targets {0,10,20} and 25 stars, the index 3 becomes 2.
        int curTarget   = Mathf.Min(SetCurTargetIdx(curStarNum), Constants.nTargets.Length - 1);

        // Progress inside the current band. Example: targets {0,10,20}, 15 stars gives 5 of 10.
        // Past the last target the bar stays full.
        float curStar   = Mathf.Min(curStarNum, Constants.nTargets[curTarget]) - Constants.nTargets[curTarget - 1];
        float tarStar   = Constants.nTargets[curTarget] - Constants.nTargets[curTarget - 1];

        nextCube.SetStarPos(curStar, tarStar);
    }

    public void SetCondition()
    {
        GameObject goPop;

        int nStarNum = LevelPlayData.GetNumStarsCollected();
        Debug.Log("cur star num : " + nStarNum);
        // Returns at the first share threshold that qualifies. If the link was already shared or
        // cube 41 was already popped, each pass only logs and the check below runs instead.
        for (int i = 0; i < Constants.nShareStarNum.Length; i++)
        {
            if(GameData.Instance.GetIsFBShare())
            {
                Debug.Log("already share!!");
            }
            else if(CharListData.HasPopCharacter(41))
            {
                Debug.Log("already get a special cube!!");
            }
            else if (IsOverTargetNum(Constants.nShareStarNum[i]))
            {
                goPop = Instantiate(Resources.Load("prefab_ui/CubePopup"),trCanvasPopup) as GameObject;

                goPop.GetComponent<CubePopupCtrl>().Init(CUBEPOPUP.SHARE, 41);
                return;
            }
        }

        CubeInfo info = CharListData.GetUpdateData();

        // Needs both a non-NULL kind and a non-zero id. A cube already marked by HasPopCharacter
        // is logged and not shown again.
        if (info.cubeKind != CUBEPOPUP.NULL && info.cubeId != 0)
        {
            if (CharListData.HasPopCharacter(info.cubeId))
            {
                Debug.Log(info.cubeId + " is already has");
                return;
            }

            goPop = Instantiate(Resources.Load("prefab_ui/CubePopup"),trCanvasPopup) as GameObject;

            goPop.GetComponent<CubePopupCtrl>().Init(info.cubeKind, info.cubeId);
        }
    }

    string ToStringCurMode(int v)
    {
        if (v == 1)
            return "star";
		if (v == 2)
			return "move";

		Debug.Log ("current mode : " + v);

		return string.Empty;
    }

    /// <summary>
    /// True when the stars gained since the last recorded count reach tarStar. Only thresholds 1 to
    /// 3 above that count and gains of 1 to 3 are considered. For example, last 8 and tarStar 10 (a
    /// gap of 2): 10 or 11 stars qualify, while 9 and 12 (a gain of 4) do not. A threshold at or
    /// below the last count never qualifies.
    /// </summary>
    bool IsOverTargetNum(int tarStar)
    {
        int nStarNum = LevelPlayData.GetNumStarsCollected();
        int nLastStarNum = GetLastStarCount();
        bool isCanvasOut = false;

        if (tarStar - nLastStarNum > 3)
            return false;

        switch (tarStar - nLastStarNum)
        {
            case 3: isCanvasOut = (nStarNum - nLastStarNum) == 3; break;
            case 2: isCanvasOut = (nStarNum - nLastStarNum) == 3 || (nStarNum - nLastStarNum) == 2; break;
            case 1: isCanvasOut = (nStarNum - nLastStarNum) == 3 || (nStarNum - nLastStarNum) == 2 || (nStarNum - nLastStarNum) == 1; break;
            default: isCanvasOut = false; break;
        }

        return isCanvasOut;
    }

    void SetLastStarCount(int nStar)
    {
        // Only raises the stored count; an equal or lower value is ignored.
        if (lastCheckStarCount >= nStar)
            return;

        lastCheckStarCount = nStar;
    }

    int GetLastStarCount()
    {
        int nStar = LevelPlayData.GetNumStarsCollected();

        // The first read stores the current stars, which makes the gain zero, so IsOverTargetNum
        // returns false on that pass.
        if (lastCheckStarCount == 0)
            return lastCheckStarCount = nStar;

        return lastCheckStarCount;
    }


}
