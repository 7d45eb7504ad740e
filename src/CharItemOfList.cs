/*
 * Shows or hides a list entry, loading a character into its box control when shown.
 */
using UnityEngine;

public class CharItemOfList : MonoBehaviour
{
    public BoxControl boxControl;

    public void Show(int id, bool active)
    {
        gameObject.SetActive(true);
        // When not active, id 0 is loaded in place of the given id.
        boxControl.LoadCharacter(active ? id : 0);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
