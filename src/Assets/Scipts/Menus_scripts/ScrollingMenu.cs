/*
 * Spawns nButtons randomly coloured copies of a prefab and lays them out edge to edge in a
 * horizontal strip around posOffset, where a fractional position selects the centred button. Each
 * frame, Update lays out the strip at the current position and then eases that position toward the
 * target, so the strip glides. Buttons shrink and fade as they move away from the centre, with
 * scale clamped to [minScale,1] and alpha to [0.2,1].
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollingMenu : MonoBehaviour
{
	private float targetLinearPos;
	private float currLinearPos;

	public Vector3 posOffset;
	public float minScale;

	public GameObject buttonPrefab;
	public int nButtons;
	public List<UIButton> listButtons = new List<UIButton>();

	/// <summary>
	/// Indexed in parallel with listButtons: the scale and world width captured once in Start are
	/// the reference for every relayout.
	/// </summary>
	private List<Vector3> listInitScales = new List<Vector3>();
	private List<float> listInitWidths = new List<float>();

	private Vector3 previousMouse;

	private void Start()
	{
		currLinearPos = 0f;
		targetLinearPos = 0.5f;

		listButtons.Clear();
		for (int i = 0; i < nButtons; i++)
		{
			GameObject go = Instantiate(buttonPrefab) as GameObject;
			go.name = "Button"+i.ToString("D02");
			UIButton uiButton = go.GetComponent<UIButton>();
			uiButton.SetColor( new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1f) );
			uiButton.methodToInvoke = "ButtonHasBeenClicked";
			uiButton.scriptWithMethodToInvoke = this;
			listButtons.Add(uiButton);
		}

		listInitScales.Clear();
		listInitWidths.Clear();
		for (int i = 0; i < listButtons.Count; i++)
		{
			listInitScales.Add( listButtons[i].transform.localScale );
			// The world width is the button's own width times its x scale.
			float initWidth = listButtons[i].width * listButtons[i].transform.localScale.x;
			listInitWidths.Add(initWidth);
		}

		RescalePositionButtons(0f);


	}

	public float GetScaleFactor(float x)
	{
		float k = 0.95f;
		// A parabola that is 0.95 at x=0 and x=1 and peaks at 1 at x=0.5, falling outside [0,1];
		// for example, x=2 gives 0.95-0.4=0.55 before clamping.
		return Mathf.Clamp(4f* (1f-k) *x * (1f-x) + k, minScale, 1f);
	}

	private void RescalePositionButtons(float linearPos)
	{
		float scaleFactor;
		// The integer part picks the anchor button and the fraction is how far the strip has slid
		// past it; 2.3 anchors button 2, shifted left by 0.3 of its scaled width. linearPos must
		// be at least 0 and below the button count, or the list lookups go out of range.
		int index = (int) linearPos;
		float relPos = linearPos - index;

		scaleFactor = GetScaleFactor(relPos);

		Vector3 offset = -listInitWidths[index] * scaleFactor * Vector3.right * relPos;

		listButtons[index].transform.localScale = listInitScales[index] * scaleFactor;
		listButtons[index].transform.position = posOffset+offset;
		listButtons[index].SetColor( new Color(listButtons[index].Color.r, listButtons[index].Color.g, listButtons[index].Color.b, Mathf.Clamp(scaleFactor, 0.2f, 1f) ) );

		// To the right
		Vector3 nextPos = offset + Vector3.right * listInitWidths[index] * scaleFactor;

		for (int i = index+1; i < listButtons.Count; i++)
		{
			// position
			float scale = GetScaleFactor(i-linearPos+1f);
			listButtons[i].transform.position = nextPos + posOffset;
			listButtons[i].transform.localScale = listInitScales[i] * scale;
			nextPos += Vector3.right * listInitWidths[i] * scale;
			listButtons[i].SetColor( new Color(listButtons[i].Color.r, listButtons[i].Color.g, listButtons[i].Color.b, Mathf.Clamp(scale, 0.2f, 1f) ) );
		}

		// To the left
		nextPos = offset;
		for (int i = index-1; i >= 0; i--)
		{
			// position
			float scale = GetScaleFactor(i-linearPos+1f);
			// Moving left, the cursor steps back by this button's scaled width before placing it,
			// so the button ends where its right neighbour begins.
			nextPos -= Vector3.right * listInitWidths[i] * scale;
			listButtons[i].transform.position = nextPos + posOffset;
			listButtons[i].transform.localScale = listInitScales[i] * scale;
			listButtons[i].SetColor( new Color(listButtons[i].Color.r, listButtons[i].Color.g, listButtons[i].Color.b, Mathf.Clamp(scale, 0.2f, 1f) ) );
		}




	}

	void ButtonHasBeenClicked()
	{
		Debug.Log("ButtonHasBeenClicked");
	}

	private void Update()
	{
		// The layout uses the position from before this frame's easing step.
		RescalePositionButtons(currLinearPos);
		// Each frame closes a 2·deltaTime share of the remaining gap; going from 0 toward 0.5 at
		// 60 fps, the first step is about 0.017.
		currLinearPos = Mathf.Lerp(currLinearPos, targetLinearPos, Time.deltaTime * 2);
	}



}
