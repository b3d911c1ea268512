/*
 * Turns touches into shots. Each new single touch, while ammo remains, spends one round, spawns a
 * crosshair where the finger ray meets the z=0 plane, and passes that point to
 * SkeetThrower.manager, which handles hits and score. It also builds the shooter and rifle models
 * from MediaManager and can swap the rifle for a booster model.
 */
using UnityEngine;

public class SkeetShooter : MonoBehaviour
{
	public Camera cameraGUI;
	public int nStartAmmos;
	private int nAmmos;
	public Texture2D ammoTexture;
	public Vector2 sizeAmmo;
	public GameObject viseurGOPrefab;
	public int score;

	private Vector2 shotPosition = Vector2.zero;

	private GameObject shooterGfxGO, rifleGfxGO;
	public Animation animationShooter;
	public string clipAnimIdle;
	public string[] clipAnimShoot;
	public string rifleParentName;

	public void Init()
	{
	}

	public void EndVictory()
	{
	}

	public void EndFailure()
	{
	}

	void Start()
	{
		if (cameraGUI == null) cameraGUI = GameObject.Find("CameraGUI").camera;
		nAmmos = nStartAmmos;
	}
	
	Vector3 ComputeWorldFingerPos(Vector3 fingerScreenPos)
	{
		// Casts a ray from cameraGUI through the touch point onto the plane through the origin
		// facing +z; the hit distance comes back in enter.
		Ray ray = cameraGUI.ScreenPointToRay(fingerScreenPos);
		Plane plane = new Plane(Vector3.forward, Vector3.zero);

		float enter;
		plane.Raycast ( ray, out enter);
		return ray.GetPoint (enter);
	}

	void Update()
	{
                // Only a one-finger touch in its Began phase fires, so holding a finger or
                // multi-touch spends no ammo.
                if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began && nAmmos > 0)
		{
			nAmmos--;

			GameObject viseurGO = Instantiate(viseurGOPrefab) as GameObject;
			viseurGO.transform.position = ComputeWorldFingerPos(Input.touches[0].position);

			SkeetThrower.manager.SendMessage("ShooterHasShot", viseurGO.transform.position);
			shotPosition = Input.touches[0].position;
		}
	}

	public void InstantiateBooster()
	{
		GameObject boosterGO = Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;
		// Needs InstantiateGFX to have run first; the booster takes the rifle's parent and local
		// pose, then replaces it in rifleGfxGO.
		boosterGO.transform.parent = rifleGfxGO.transform.parent;
		boosterGO.transform.localPosition = rifleGfxGO.transform.localPosition;
		boosterGO.transform.localEulerAngles = rifleGfxGO.transform.localEulerAngles;
		Destroy(rifleGfxGO);
		rifleGfxGO = boosterGO;
	}

	public void InstantiateGFX()
	{
		shooterGfxGO = Instantiate(MediaManager.manager.GetMedia("SHOOTER")) as GameObject;
		shooterGfxGO.transform.parent = transform;
		shooterGfxGO.transform.localEulerAngles = Vector3.zero;
		shooterGfxGO.transform.localPosition = Vector3.zero;

		rifleGfxGO = Instantiate(MediaManager.manager.GetMedia("RIFLE")) as GameObject;
		// The rifle attaches to the child named rifleParentName found anywhere under the shooter
		// model.
		rifleGfxGO.transform.parent = GameManager.FindChildRecursive(shooterGfxGO.transform, rifleParentName);
		rifleGfxGO.transform.localEulerAngles = Vector3.zero;
		rifleGfxGO.transform.localPosition = Vector3.zero;


	}


}
