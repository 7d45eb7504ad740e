using JsonIO;

// Stored per level, stage and mode by LevelPlayData. Structs: callers change their own copy and
// LevelPlayData compares it with the stored one to pass star differences up.
[DataSerializable]
public struct LevelInfo
{
    [DataName("numStars")] public int numStars;
    [DataName("bestMoveCount")] public int bestMoveCount;
    [DataName("unlocked")] public bool unlocked;
}

[DataSerializable]
public struct StageInfo
{
    [DataName("unlocked")] public bool unlocked;
    [DataName("numLevels")] public int numLevels;
    [DataName("allNumStars")] public int allNumStars;
    [DataName("collectedNumStars")] public int collectedNumStars;
}

[DataSerializable]
public struct GameModeInfo
{
    [DataName("collectedNumStars")] public int collectedNumStars;
}
