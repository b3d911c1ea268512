using UnityEngine;
using System.Collections;

public class AnimatedPopup : MonoBehaviour {
	public float duration;
	public float sizeX;
	public float coefScaleSwing;
	
	// internal stuff
	private float kPI;
	private SpriteText[] sprTxts;
	private PackedSprite[] packedSprs;
	private UIButton[] buttons;
	private Camera cameraGUI;
	private float[] alphasMax;
    public string AnimationSetupBEGIN = "------------------------------------------------------------";
    public string AnimationSetupEND   = "------------------------------------------------------------";

	private void RetrieveAllSprites()
	{
		sprTxts = transform.GetComponentsInChildren<SpriteText>();
		packedSprs = transform.GetComponentsInChildren<PackedSprite>();
		buttons = transform.GetComponentsInChildren<UIButton>();
		alphasMax = new float[sprTxts.Length + packedSprs.Length + buttons.Length];
		int k = 0;
		foreach(SpriteText sprTxt in sprTxts)
		{
			alphasMax[k++] = sprTxt.Color.a;
		}
		foreach(PackedSprite packedSpr in packedSprs)
		{
			alphasMax[k++] = packedSpr.Color.a;
		}
		foreach(UIButton button in buttons)
		{
			alphasMax[k++] = button.Color.a;
		}
	}
	
	private void SetSpritesAlpha(float alpha)
	{
		int k = 0;
		foreach(SpriteText sprTxt in sprTxts)
		{
			sprTxt.SetColor(new Color(sprTxt.Color.r, sprTxt.Color.g, sprTxt.Color.b, alpha * alphasMax[k++]));
		}
		foreach(PackedSprite packedSpr in packedSprs)
		{
			packedSpr.SetColor(new Color(packedSpr.Color.r, packedSpr.Color.g, packedSpr.Color.b, alpha * alphasMax[k++]));
		}
		foreach(UIButton button in buttons)
		{
			button.SetColor(new Color(button.Color.r, button.Color.g, button.Color.b, alpha * alphasMax[k++]));
		}
	}
	
	public void AddScaleSwingEffectToTarget(Transform target, float pauseDuration, float swingDuration, float scaleCoef)
	{
		RemoveScaleSwingEffectFromTarget(target);
		SpriteRescaleLoop rescaleLoop = target.gameObject.AddComponent<SpriteRescaleLoop>();
		rescaleLoop.durationPause = pauseDuration;
		rescaleLoop.durationAnimLoop = swingDuration;
		rescaleLoop.targetScaleCoef = scaleCoef;
		rescaleLoop.nSwings = 2;
	}
	
	public void RemoveScaleSwingEffectFromTarget(Transform target)
	{
		SpriteRescaleLoop t = target.GetComponent<SpriteRescaleLoop>();
		if(t) Destroy(t);
	}
	
	public IEnumerator AnimateIn()
	{
		UIManager.instance.enabled = false;
		RetrieveAllSprites();
		if(!cameraGUI)
		{
			cameraGUI = GameObject.Find("CameraGUI").camera;
		}
		float ampMvt = cameraGUI.orthographicSize * cameraGUI.aspect + sizeX;
		float alpha = 0;
		float elapsedTime = 0;
		while(elapsedTime < duration)
		{
			// normalized
			float u = elapsedTime / duration;
			alpha = u * u;
			transform.position = new Vector3(-ampMvt + ampMvt * coefScaleSwing * Mathf.Sin(u * kPI * Mathf.PI),
				transform.position.y, transform.position.z);
			SetSpritesAlpha(alpha);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		SetSpritesAlpha(1);
		transform.position = new Vector3(0, transform.position.y, transform.position.z);
		UIManager.instance.enabled = true;
	} // animateIn
	
	public IEnumerator AnimateOut()
	{
		UIManager.instance.enabled = false;
		RetrieveAllSprites();
		if(!cameraGUI)
		{
			cameraGUI = GameObject.Find("CameraGUI").camera;
		}
		float ampMvt = cameraGUI.orthographicSize * cameraGUI.aspect + sizeX;
		float alpha = 0;
		float elapsedTime = 0;
		while(elapsedTime < duration)
		{
			// normalized
			float u = elapsedTime / duration;
			alpha = 1 - u;
			transform.position = new Vector3(-ampMvt + ampMvt * coefScaleSwing * Mathf.Sin((1-u) * kPI * Mathf.PI),
				transform.position.y, transform.position.z);
			SetSpritesAlpha(alpha);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		SetSpritesAlpha(0);
		transform.position = new Vector3(-ampMvt, transform.position.y, transform.position.z);
		UIManager.instance.enabled = true;
		Destroy(gameObject);
	} // animateOut
	
    virtual
	public void Awake()
	{
		kPI = 1.0f - Mathf.Asin(1.0f / (coefScaleSwing)) / Mathf.PI;
	}
} // AnimatedPopup
