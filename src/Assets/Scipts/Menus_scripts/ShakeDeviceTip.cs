/*
 * A hint that stays hidden after Start and, once shown, sits over the current event's
 * rotatingFingerPoint while wobbling toBeShaken with Perlin noise and a sine rotation. PositionTip
 * projects that point through the main camera and back through cameraGUI, both on enable and every
 * frame.
 */
using UnityEngine;

public class ShakeDeviceTip : MonoBehaviour
{
	public static ShakeDeviceTip manager;

	private Perlin noise;
	public float speed = 1f;
	public bool applyRandomPosOffset = true;

	public Camera cameraGUI;
	public Transform toBeShaken;
	private Vector3 localStartPosition;

	public float ampRotShake;
	public float speedRotShake;
	public float offsetAngleDevice = 90f;

	private Transform rotatingPoint;
	public Vector3 offsetPos;

	void Awake()
	{
		if (!manager)
		{
			manager = this;
		}
	}
	// Use this for initialization
	void Start () 
	{
		localStartPosition = toBeShaken.localPosition;
		// Because the tip starts hidden, activating it later fires OnEnable, which places it at
		// once.
		gameObject.SetActiveRecursively(false);
	}

	private void OnEnable()
	{
		PositionTip();
	}

	private void PositionTip()
	{
		rotatingPoint = (AthleticEvent.manager && AthleticEvent.manager.rotatingFingerPoint) ? AthleticEvent.manager.rotatingFingerPoint : null;

		if (rotatingPoint)
		{
			Vector3 onScreenPos = Camera.main.WorldToScreenPoint(rotatingPoint.position);
			// The point is put back at a fixed depth of 10 in front of cameraGUI.
			onScreenPos.z = 10;
			transform.position = cameraGUI.ScreenToWorldPoint(onScreenPos) + offsetPos;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (noise == null) noise = new Perlin();
		float x = Time.time * speed;
		// The second axis samples noise at a fifth of the speed, so the x and y jitter differ.
		float y = Time.time * speed * 0.2f;

		Vector3 worldPos = toBeShaken.position;
		Vector3 noisePos = new Vector3( noise.Noise(x+worldPos.x, x+worldPos.y, x+worldPos.z), noise.Noise(y+worldPos.x, y+worldPos.y, y+worldPos.z), 0f);

		if (applyRandomPosOffset) toBeShaken.localPosition = localStartPosition + noisePos;
		else toBeShaken.localPosition = localStartPosition;

		// The roll angle is offsetAngleDevice plus a swing of ±ampRotShake degrees.
		toBeShaken.localEulerAngles = new Vector3(0f, 0f, offsetAngleDevice + ampRotShake * Mathf.Sin(Time.time * speedRotShake));

		PositionTip();
	}
}
