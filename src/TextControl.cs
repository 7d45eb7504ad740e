/*
 * Reads and writes the required Text's string; number can only be set, showing value.ToString().
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextControl : MonoBehaviour
{
    public string text
    {
        get { return GetComponent<Text>().text; }
        set { GetComponent<Text>().text = value; }
    }

    public int number
    {
        set { text = value.ToString(); }
    }
}
