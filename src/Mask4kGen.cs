using UnityEngine;

public class Mask4kGen : MonoBehaviour {

	// Use this for initialization
	Texture2D mask4k;
	void Start () {
		mask4k = Resources.Load("Mask4K") as Texture2D;
		if(mask4k!=null)	Debug.Log("LOADING DONE!");
		// The table is sized for a 4096 x 4096 mask no matter how large the loaded texture is; the
		// inner loops walk a diagonal band out to distance 999 only for a flagged pixel.
		int [,] tb = new int[4096, 4096];
		for(int i=0;i<mask4k.width;i++) {
			for(int j=0;j<mask4k.height;j++) {
				bool flag = false;
				for(int l=1;flag && l<1000;l++) {
					for(int k=0;k<=l;k++) {
						if(i+k<4096 && j+l-k<4096) {
						}
					}
				}
			}	
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
