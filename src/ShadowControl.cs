/*
 * Offsets the shadow from its Awake position along local up by height × moveScale × local y scale,
 * never below rest; h of 2 with the default scale factor and a scale of 1 moves it 1 unit.
 */
using UnityEngine; 

public class ShadowControl : MonoBehaviour {
	
	public Renderer shadowRenderer;
	Vector3 originPos;
	public float moveScale = 0.5f;
	
	void Awake() {
		originPos = transform.localPosition;
	}
	
	public void SetShadowTexture(Texture tex) {
		shadowRenderer.material.mainTexture = tex;
	}
	
	public void SetShadowPosition(float h) {
		h *= moveScale;
		
		transform.localPosition = originPos + transform.localRotation * Vector3.up * (Mathf.Max(0, h) * transform.localScale.y);
	}
}
