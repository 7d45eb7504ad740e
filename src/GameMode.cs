// Mode ids as LevelPlayData numbers them; the names key the saved play counts.
public enum GameMode
{
    Star = 1,
    Move = 2,
    MultiGoal = 3,
}

// Items a GameResult could count; none are counted yet.
public enum ItemType
{
}
