/*
 * On Start, copies a grid of flag pictures out of baseImage into a transparent 1024 by 1024
 * texture, packed edge to edge, and writes it as PNG. For each cell it starts at the flag's
 * expected centre, walks left and upward over non-transparent pixels to find a corner, then copies
 * flagSize pixels from there downward.
 */
using UnityEngine;
using System.IO;

public class ExtractFlags: MonoBehaviour {
	public Texture2D baseImage;
	public Vector2 offset;
	public Vector2 patternSize;
	public Vector2 flagSize;
	public Vector2 nFlags;

	void Start () {
		// offset.y is given from the top of the image; with height 512 and offset.y 10, it becomes
		// row 502 in Unity's bottom-up rows.
		offset = new Vector2(offset.x, baseImage.height-offset.y);
		Texture2D texture = new Texture2D(1024, 1024);
		for(int i = 0; i < 1024; ++i){
			for(int j = 0; j < 1024; ++j){
				texture.SetPixel(j,i, new Color(0,0,0,0));
			}
		}
		
		for(int i = 0; i < nFlags.y; ++i){// ROW
			for(int j = 0; j < nFlags.x;++j){// COL
				
				
				// Flag (col j, row i) centre: x moves right by patternSize.x per column, and y
				// moves down by patternSize.y per row.
				Vector2 indexInit = offset+new Vector2(patternSize.x*j+flagSize.x/2, -patternSize.y*i-flagSize.y/2);
				int m = (int)indexInit.x ;
				int n = (int)indexInit.y ;
				// m stops at the first transparent pixel to the left or at column 0; n stops at
				// the first transparent pixel above or at the image height. The copy origin is
				// then set one pixel below and to the left of those stops.
				while(baseImage.GetPixel(m, (int)indexInit.y).a > 0 && m > 0 )
					--m;
				while(baseImage.GetPixel((int)indexInit.x, n).a > 0 && n < baseImage.height )
					++n;
				
				indexInit = new Vector2(m-1, n-1);
				// Output cells sit flagSize apart, with row 0 at the top of the packed texture.
				Vector2 indexOut = new Vector2(j*flagSize.x, texture.height-i*flagSize.y);
				
				
				Debug.Log("y="+i+" x="+j+"  input = "+indexInit+"  output = "+indexOut);
				
				for(int patternX = 0; patternX < flagSize.x; ++patternX){
					for(int patternY = 0; patternY < flagSize.y; ++patternY){
						// get a pixel
						int inPutPixelX = (int)(indexInit.x+patternX);
						int inPutPixelY = (int)(indexInit.y-patternY);
						
						int outPutPixelX = (int)(indexOut.x+patternX);
						int outPutPixelY = (int)(indexOut.y-patternY);
						
						
						Color c = baseImage.GetPixel(inPutPixelX, inPutPixelY);
						
						
						
						// set its location in the final packedimage
						texture.SetPixel(outPutPixelX, outPutPixelY, c);
					}
				}
			}
			
		}
		
		
		
		
		byte[] bytes = texture.EncodeToPNG();
		File.WriteAllBytes("/Users/telsario/Unity/Projects3/JO2012/Assets/GFX/flagsMatrix.png", bytes);
	}
}
