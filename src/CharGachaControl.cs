/*
 * Plays a gacha reveal over a gift image that otherwise hops in place. Update runs every frame: it
 * spins the shine while shineImg is enabled and advances the two JumpAnimation values while their
 * enable flags are set. GachaAnimation starts a coroutine that turns those flags on and off, shows
 * and fades the bloom, shine and particle layers in a fixed order, and shows the box with the
 * requested character. It then drops the gift back in, restarts its hop and calls the callback.
 * Start must record both origin positions before any hop offset is added.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CharGachaControl : MonoBehaviour
{
  public Image giftImg;
  public Image bloomImg;
  public Image shineImg;
  public Image particlesImg;
  public Transform shineTransform;
  public BoxControl boxControl;

  float shineRotation;
  Vector3 giftOriginPos;
  Vector3 boxOriginPos;

  /// <summary>
  /// A repeating hop: jumpTime runs over one cycle of jump plus delay, and position is non-zero
  /// only during the first jumpTimeLength seconds of each cycle.
  /// </summary>
  struct JumpAnimation
  {
    public bool enable;
    public float jumpHeight;
    public float jumpTime;
    public float position;

    public void Reset()
    {
      enable = true;
      jumpHeight = 1;
      jumpTime = 0;
      position = 0;
    }

    public void Update(float jumpTimeLength, float jumpDelayLength, float deltaTime)
    {
      jumpTime += deltaTime;
      if( jumpTime >= jumpTimeLength + jumpDelayLength) {
        // Subtracting the cycle length keeps the overflow, so the phase carries on smoothly
        // instead of restarting at zero.
        jumpTime -= jumpTimeLength + jumpDelayLength;
      }

      position = 0;
      if (jumpTime < jumpTimeLength) {
        float t = jumpTime / jumpTimeLength;
        // Example: with jumpTimeLength 0.5 and jumpTime 0.25, t is 0.5; the JumpLerp result is
        // scaled by 50 units for each unit of jumpHeight.
        position = AniUtil.JumpLerp(t) * (jumpHeight * 50);
      }
    }
  }
 
  JumpAnimation giftJump;
  /// <summary>
  /// Left at its default, with enable false, until the coroutine calls Reset.
  /// </summary>
  JumpAnimation boxJump;

  static readonly float jumpTimeLength = 0.5f;
  static readonly float jumpDelayLength = 0.5f;

  void Start ()
  {
    giftOriginPos = giftImg.transform.localPosition;
    boxOriginPos  = boxControl.transform.localPosition;

    bloomImg.enabled = false;
    shineImg.enabled = false;
    particlesImg.enabled = false;

    boxControl.gameObject.SetActive(false);

    giftJump.Reset();
  }

  void Update()
  {
    if(shineImg.enabled)
    {
      shineRotation += Time.deltaTime * 90;
      shineTransform.localRotation = Quaternion.Euler(0, 0, shineRotation);
    }

    if (giftJump.enable) {
      giftJump.Update(jumpTimeLength, jumpDelayLength, Time.deltaTime);
      giftImg.transform.localPosition = giftOriginPos + Vector3.up * giftJump.position;
    }

    if (boxJump.enable) {
      // A zero delay makes the box hop again as soon as each hop ends.
      boxJump.Update(jumpTimeLength, 0, Time.deltaTime);
      boxControl.transform.localPosition = boxOriginPos + Vector3.up * boxJump.position;
    }
  }

  public void GachaAnimation(int id, System.Action action)
  {
    StartCoroutine( AnimationRt(id, action) );
  }

  IEnumerator AnimationRt(int id, System.Action action)
  {
    giftJump.enable = false;
    // The gift is put back at its origin so that no hop offset remains while it is hidden.
    giftImg.transform.localPosition = giftOriginPos;
    giftImg.enabled = false;

    bloomImg.enabled = true;
    bloomImg.color = Color.white;

    shineImg.enabled = true;
    // The shine starts fully transparent and fades in after the box appears.
    shineImg.color = Color.white.WithA(0);
 
    // The waits and fades add up to 6.8 seconds before the callback runs.
    yield return new WaitForSeconds(0.3f);

    boxJump.Reset();
    boxControl.gameObject.SetActive(true);
    boxControl.LoadCharacter(id);

    AudioFx.OnGetCharacter();

    yield return AniUtil.Duration(0.5f, (float t)=> {
      shineImg.color = Color.white.WithA(t);
    });
 
    yield return new WaitForSeconds(1.5f);
 
    yield return AniUtil.Duration(0.5f, (float t)=> {
      bloomImg.color = Color.white.WithA(1 - t);
    });
 
    particlesImg.enabled = true;
    particlesImg.color = Color.white;

    yield return new WaitForSeconds(1);
 
    yield return AniUtil.Duration(2.0f, (float t)=> {
      particlesImg.color = Color.white.WithA(1 - t);
    });
 
    yield return AniUtil.Duration(0.5f, (float t)=> {
      shineImg.color = Color.white.WithA(1 - t);
    });
  
    boxControl.gameObject.SetActive(false);
    boxJump.enable = false;

    giftImg.enabled = true;
    // The gift starts 1000 units above its origin, and each DropAnimation step sets its height to
    // t times 1000.
    giftImg.transform.localPosition = giftOriginPos + Vector3.up * 1000;
    yield return AniUtil.DropAnimation(0.5f, (float t)=> {
      giftImg.transform.localPosition = giftOriginPos + Vector3.up * t * 1000;
    });

    giftJump.Reset();

    action();
  }
}
