/// <summary>
/// The last finished game, kept by GameData.OnGameOver for the result screen.
/// </summary>
public class LastGameResult
{
    public GameResult Result;
    // The level's stars before this result was saved, for the "new record" title.
    public int PrevNumStars;
}
