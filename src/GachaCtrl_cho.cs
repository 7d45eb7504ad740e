/*
 * Plays the character reveal. GachaAnimation starts a coroutine that shows the box with the given
 * character, optionally plays the get-character sound, fades the shine in over 0.5 seconds, waits
 * 1.5 seconds and then shows the particles. Update turns the shine at 90 degrees per second while
 * its image is enabled. Each GachaAnimation call starts its own coroutine.
 */
using UnityEngine;
using System.Collections;

public class GachaCtrl_cho : MonoBehaviour 
{
	public UnityEngine.UI.Image shineImg;
	public UnityEngine.UI.Image particlesImg;
	public Transform shineTransform;
	public BoxControl boxControl;

	private float shineRotation;
	private Vector3 boxOriginPos;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (shineImg.enabled) {
			shineRotation += 90f * Time.deltaTime;
			shineTransform.localRotation = Quaternion.Euler(0, 0, shineRotation);
		}
	}

	public void GachaAnimation(int id, System.Action action, bool isSound = true)
	{
		StartCoroutine (AnimationRt (id, action, isSound));
	}

	IEnumerator AnimationRt(int id, System.Action action, bool isSound)
	{
		shineImg.enabled = true;
		shineImg.color = Color.white.WithA(0);
		boxControl.gameObject.SetActive(true);
		boxControl.LoadCharacter(id);

		if (isSound)
		{
		 	AudioFx.OnGetCharacter();
		}

		// Animation for appeareance box
		yield return AniUtil.Duration(0.5f, (t) =>
			{
				shineImg.color = Color.white.WithA(t);
			}
		);

		// Waits 1.5 seconds
		yield return new WaitForSeconds(1.5f);

		
		particlesImg.enabled = true;
		particlesImg.color = Color.white;
	}
}
