/*
 * On Start, fills the assigned texture with a 16 by 16 grid of 64-pixel squares of random opaque
 * colours and writes it as PNG to a fixed file path.
 */
using UnityEngine;
using System.IO;

public class ComputeColorPicture: MonoBehaviour {
	public Texture2D texture;
	void Start () {
		
		
		
		// Square (i, j) starts at x = i*64 and y = j*64, so the texture must be readable and at
		// least 1024 pixels each way.
		for(int i = 0; i < 16; i++){
			for(int j = 0; j < 16; j++){
				Color c = new Color(Random.value,Random.value,Random.value,1);
				for(int k = 0; k < 64; k++){
					for(int l = 0; l < 64; l++){
						texture.SetPixel(i*64+k,j*64+l, c);
					}
				}
				
			}
		}
		
		
		
		byte[] bytes = texture.EncodeToPNG();
		File.WriteAllBytes("/Users/telsario/Unity/Projects3/JO2012/Assets/GFX/colorMatrix.png", bytes);
	}
	
	void Update () {
	
	}
}
