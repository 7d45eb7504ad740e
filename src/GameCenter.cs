using UnityEngine;

/// <summary>
/// Leaderboard and achievements through Unity's Social API; signs in when first used.
/// </summary>
public class GameCenter
{
    static GameCenter instance;

    public static GameCenter Instance
    {
        get {
            if (instance == null) {
                instance = new GameCenter();
                Social.localUser.Authenticate(ok => Debug.Log("GameCenter sign-in: " + ok));
            }
            return instance;
        }
    }

    public bool IsConnected
    {
        get { return Social.localUser.authenticated; }
    }

    public void ReportProgress(string id, float progress)
    {
        Social.ReportProgress(id, progress, ok => { });
    }

    public void ReportScore(int score, string board)
    {
        Social.ReportScore(score, board, ok => { });
    }
}

public static class GameCenterIds
{
    // Game-center ids are the bundle id followed by the game's own id.
    public static string Name(string id)
    {
        return CurrentBundleVersion.bundleIdentifier + "." + id;
    }

    public static string LeaderboardId()
    {
        return Name("total_stars");
    }
}
