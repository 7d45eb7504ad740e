using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The English text table, Resources/data/english.txt: one "key=value" a line, "\n" for a line
/// break.
/// </summary>
public class Translations
{
  static Translations instance;

  public static Translations Instance
  {
    get { return instance ?? (instance = new Translations()); }
  }

  readonly Dictionary<string, string> texts = new Dictionary<string, string>();

  Translations()
  {
    var asset = Resources.Load<TextAsset>("data/english");
    foreach (var line in asset.text.Split('\n')) {
      int eq = line.IndexOf('=');
      if (eq > 0)
        texts[line.Substring(0, eq)] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
    }
  }

  /// <summary>
  /// A key missing from the table comes back as itself.
  /// </summary>
  public string GetTextValue(string key)
  {
    string text;
    return texts.TryGetValue(key, out text) ? text : key;
  }
}
