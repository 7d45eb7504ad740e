using System.Collections.Generic;
using UnityEngine;

namespace GameConfig
{
  /// <summary>
  /// The characters, indexed by id (0 to 41).
  /// </summary>
  [JsonIO.DataSerializable]
  public class Config
  {
    [JsonIO.DataName("characters")]
    public List<CharacterConfig> characters = new List<CharacterConfig>();
  }

  /// <summary>
  /// How a character is won: starCount stars, cubeCount characters owned, or clearing level
  /// stage-level of mode "star" or "move". None of these: gacha only.
  /// </summary>
  [JsonIO.DataSerializable]
  public class CharacterConfig
  {
    [JsonIO.DataName("starCount")] public int starCount;
    [JsonIO.DataName("cubeCount")] public int cubeCount;
    [JsonIO.DataName("mode")] public string mode = "";
    [JsonIO.DataName("stage")] public int stage;
    [JsonIO.DataName("level")] public int level;
  }

  /// <summary>
  /// Fills a Config from the shipped Resources/data/characters.json.
  /// </summary>
  public class GameConfigLoader
  {
    readonly Config config;

    public GameConfigLoader(Config config)
    {
      this.config = config;
    }

    public void StartLoading()
    {
      var asset = Resources.Load<TextAsset>("data/characters");
      config.characters = JsonIO.JsonReader.ReadFromString<Config>(asset.text).characters;
    }
  }
}
