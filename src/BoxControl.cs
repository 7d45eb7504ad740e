using UnityEngine;

/// <summary>
/// The character cube and its part (the piece a character wears). The art is a blank placeholder:
/// the box keeps which character and part it shows.
/// </summary>
public class BoxControl : MonoBehaviour
{
  // The shadow copy of a box shows no part.
  public bool IsShadowObject;

  public int CharacterId { get; private set; }
  public int PartId { get; private set; }
  public bool PartVisible { get; private set; }
  public bool PartItemVisible { get; private set; }
  public float PartScale { get; private set; } = 1;

  public void LoadCharacter(int id)
  {
    CharacterId = id;
  }

  public void loadCharacterPart(int id, bool visible)
  {
    PartId = id;
    PartVisible = visible;
  }

  public void visiblePartItem(bool visible)
  {
    PartItemVisible = visible;
  }

  public void SetCharacterPartScaleValue(float scale)
  {
    PartScale = scale;
  }
}
