/// <summary>
/// Reports star achievements as complete once the collected star total crosses their goal.
/// OnGameOver compares the current total with the total from its last check, a static value that
/// starts at zero. It reports each star goal in between, but only while Game Center is connected.
/// </summary>
public class AchievementsMgr
{
    private static int lastCheckStarCount;

    public void Init()
    {
    }

    public void SaveData()
    {
    }

    public int GetNumRewards()
    {
        return 0;
    }

    public void OnGameOver(GameResult result)
    {
        if (!GameCenter.Instance.IsConnected) {
            return ;
        }

        int oldStarCount = lastCheckStarCount;
        int numStarsCollected = LevelPlayData.GetNumStarsCollected();

        if (numStarsCollected <= oldStarCount) return ;

        GameResources.Instance.Data.EnumAchievements(info => {
            if (info.type == "star" && numStarsCollected >= info.goal && oldStarCount < info.goal) {

                GameCenter.Instance.ReportProgress(GameCenterIds.Name(info.id), 100f);
            }
        });

        lastCheckStarCount = numStarsCollected;
    }
}
