/*
 * Scrolls and stretches the main texture linearly. Starting from the shared material's tiling and
 * offset, each frame adds the per-second speeds times frame time. Writing to sharedMaterial
 * affects every renderer that uses it.
 */
using UnityEngine;

public class SequenceAnimation : MonoBehaviour {
	
	public Vector2 tillingSpeed ;
	
	public Vector2 offsetSpeed;
	
	private Vector2 startTilling;
	
	private Vector2 startOffset;
	
	private Vector2 nowTilling;
	
	private Vector2 nowOffset;
	
	// Use this for initialization
	void Start () {
		startTilling = gameObject.renderer.sharedMaterial.GetTextureScale("_MainTex");
		startOffset = gameObject.renderer.sharedMaterial.GetTextureOffset("_MainTex");
		nowTilling = startTilling;
		nowOffset = startOffset;
		
	}
	
	// Update is called once per frame
	void Update () {
		nowTilling += tillingSpeed * Time.deltaTime;
		nowOffset += offsetSpeed * Time.deltaTime;
		
		gameObject.renderer.sharedMaterial.SetTextureScale("_MainTex",nowTilling);
		gameObject.renderer.sharedMaterial.SetTextureOffset("_MainTex",nowOffset);
	}
}
