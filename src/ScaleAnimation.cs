/*
 * Zooms the main texture about its center. scale starts at the material's tiling and grows by
 * scaleSpeed per second.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour {
	
	public Vector2 scaleSpeed ;
	
	private Vector2 startTilling;
	
	private Vector2 startOffset;
	
	private Vector2 scale;
	
	private Vector2 nowTilling;
	
	private Vector2 nowOffset;
	
	// Use this for initialization
	void Start () {
		startTilling = gameObject.renderer.material.GetTextureScale("_MainTex");
		startOffset = gameObject.renderer.material.GetTextureOffset("_MainTex");
		nowTilling = startTilling;
		nowOffset = startOffset;
		scale = startTilling;
	}
	
	// Update is called once per frame
	void Update () {
		scale += scaleSpeed * Time.deltaTime;
		if(scale.x > 0 && scale.y > 0){
			// Tiling 1/scale with offset -(tiling-1)/2 keeps the texture centered; for scale 2,
			// tiling is 0.5 and offset is 0.25.
			nowTilling = new Vector2(1f / scale.x, 1f / scale.y);
			nowOffset = - new Vector2(0.5f * (nowTilling.x - 1f),0.5f * (nowTilling.y -1f));
			gameObject.renderer.material.SetTextureScale("_MainTex",nowTilling);
			gameObject.renderer.material.SetTextureOffset("_MainTex",nowOffset);
		}
		
	}
}
