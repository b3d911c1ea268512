using UnityEngine;

public class TexteClignote : MonoBehaviour {
	public SpriteText sprTxt;
	public float speed;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha swings between 0.3 and 1.0. Since |sin| repeats every π, one blink lasts π/speed
		// seconds.
		Color c = new Color(sprTxt.color.r,sprTxt.color.g,sprTxt.color.b,0.3f + 0.7f*Mathf.Abs(Mathf.Sin(Time.time*speed)));
		sprTxt.SetColor(c);
	}
}
