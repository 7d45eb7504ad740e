/*
 * Fills the character info panel. The name always comes from the translation key "cube/{id}". For
 * a locked character it shows one unlock hint, chosen in this order: star count, cube goal,
 * star-mode or move-mode stage and level, "?" for id 41, and otherwise the gacha-only text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharInfoUI : MonoBehaviour
{
  public TextControl nameText;
  public TextControl starCount;
  public TextControl descText;
  public Transform lockedUi;

  public void Init(int id, bool active)
  {
    gameObject.SetActive(true);

    nameText.text = Translations.Instance.GetTextValue( 
        string.Format("cube/{0}", id));
    // When active is true, descText and starCount are not touched, so they keep whatever an
    // earlier call wrote.
    lockedUi.gameObject.SetActive(!active);

    if (!active) {
      GameConfig.CharacterConfig config = CharListData.ConfigOf(id);

      // Because of this order, a config with both starCount and cubeCount shows only the star
      // count.
      if (config.starCount > 0) {
        descText.text = string.Empty;
        starCount.number = config.starCount;
      } else {
        starCount.text = string.Empty;
        if (config.cubeCount > 0) {
          var str = Translations.Instance.GetTextValue("CubeMission/CubeGoalFmt");
          descText.text = string.Format(str, config.cubeCount);
        } else if (config.mode == "star") {
          var str = Translations.Instance.GetTextValue("CubeMission/StarModeGoalFmt");
          descText.text = string.Format(str, config.stage, config.level);
        } else if (config.mode == "move") {
          var str = Translations.Instance.GetTextValue("CubeMission/MoveModeGoalFmt");
          descText.text = string.Format(str, config.stage, config.level);
        } else if (id == 41) {
          descText.text = "?";  // random
        } else {
          var str = Translations.Instance.GetTextValue("CubeMission/GachaOnly");
          descText.text = str;  
        }
      }
    }
  }
}
