using UnityEngine;

/// <summary>
/// Sound effects (Resources/sound) and scene music, played by AudioSources that outlive scenes;
/// silent while GameData.Instance.AudioEnabled is off.
/// </summary>
public static class AudioFx
{
  static AudioSource fx;
  static AudioSource bgm;

  public static void OnGetCharacter()     { Play("sound/get_character"); }
  public static void OnSelectionChanged() { Play("sound/selection_changed"); }
  public static void OnLightOn()          { Play("sound/light_on"); }

  /// <summary>
  /// Loops the music at path; an empty path stops the music. The same music goes on across scenes.
  /// </summary>
  public static void PlayBgm(string path)
  {
    bgm = Source(bgm, "AudioFx.Bgm");
    var clip = string.IsNullOrEmpty(path) ? null : Resources.Load<AudioClip>(path);
    if (bgm.isPlaying && clip != null && bgm.clip != null && bgm.clip.name == clip.name)
      return;

    bgm.Stop();
    bgm.clip = clip;
    bgm.loop = true;
    bgm.volume = GameData.Instance.AudioEnabled ? 1 : 0;
    bgm.Play();
  }

  static void Play(string path)
  {
    if (!GameData.Instance.AudioEnabled)
      return;
    fx = Source(fx, "AudioFx");
    fx.PlayOneShot(Resources.Load<AudioClip>(path));
  }

  // A source destroyed with its object (e.g. between tests) is made again.
  static AudioSource Source(AudioSource s, string name)
  {
    if (s)
      return s;
    var o = new GameObject(name);
    Object.DontDestroyOnLoad(o);
    return o.AddComponent<AudioSource>();
  }
}
