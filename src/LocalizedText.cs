using UnityEngine;

/// <summary>
/// Marks a text as translated; GuideCtrl_cho looks it up but uses none of its members.
/// </summary>
public class LocalizedText : MonoBehaviour
{
}
