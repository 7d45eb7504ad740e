using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The characters a player owns and how each is won. Ids 1 to 41 are the collectable characters;
/// character 0 is the plain look every player has (and the preview of locked ones).
/// </summary>
public static class CharListData
{
  public static readonly int NumCharacters = 41;

  public static int CurCharacter
  {
    get { return GameData.Instance.CurrentCharacter; }
    set { GameData.Instance.CurrentCharacter = value; }
  }

  public static bool HasCharacter(int id)
  {
    return GameData.Instance.HasCharacter(id);
  }

  public static void SetHasCharacter(int id, bool v = true)
  {
    GameData.Instance.SetHasCharacter(id, v);
  }

  /// <summary>
  /// True once the reward popup of that character was taken.
  /// </summary>
  public static bool HasPopCharacter(int id)
  {
    return PlayerPrefs.GetInt("PopChar" + id, 0) != 0;
  }

  public static void SetHasPopCharacter(int id)
  {
    PlayerPrefs.SetInt("PopChar" + id, 1);
  }

  public static GameConfig.CharacterConfig ConfigOf(int id)
  {
    return GameData.Instance.config.characters[id];
  }

  public static int GetNumCharactersCollected()
  {
    int n = 0;
    for (int id = 1; id <= NumCharacters; id++) {
      if (HasCharacter(id))
        n++;
    }
    return n;
  }

  /// <summary>
  /// Counts the gacha-only characters not owned yet (41, the share reward, is not one of them)
  /// and adds their ids to list when given.
  /// </summary>
  public static int GetGachables(List<int> list)
  {
    int n = 0;
    for (int id = 1; id < NumCharacters; id++) {
      var c = ConfigOf(id);
      if (HasCharacter(id) || c.starCount > 0 || c.cubeCount > 0 || !string.IsNullOrEmpty(c.mode))
        continue;
      n++;
      if (list != null)
        list.Add(id);
    }
    return n;
  }

  /// <summary>
  /// The first character (by id) whose goal is reached and whose reward popup was not taken yet.
  /// </summary>
  public static CubeInfo GetUpdateData()
  {
    int stars = LevelPlayData.GetNumStarsCollected();
    int owned = GetNumCharactersCollected();

    for (int id = 1; id <= NumCharacters; id++) {
      if (HasPopCharacter(id))
        continue;

      var c = ConfigOf(id);
      if (c.starCount > 0) {
        if (stars >= c.starCount)
          return new CubeInfo(CUBEPOPUP.STAR, id);
      } else if (c.cubeCount > 0) {
        if (owned >= c.cubeCount)
          return new CubeInfo(CUBEPOPUP.CUBE_NUM, id);
      } else if (c.mode == "star" || c.mode == "move") {
        var info = LevelPlayData.GetLevelInfo(c.mode == "star" ? 1 : 2, c.stage, c.level);
        if (info.numStars > 0 || info.bestMoveCount > 0)
          return new CubeInfo(CUBEPOPUP.CONDITION, id);
      }
    }
    return new CubeInfo(CUBEPOPUP.NULL, 0);
  }
}
