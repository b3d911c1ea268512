using UnityEngine;

public class ArrowFollowsObject : MonoBehaviour {
	
	public enum TYPE{
		top, circular
	}
	
	public	TYPE				type;
	bool						display;
	public	bool				wink;		// flickers if true
	public	float				duration = 8;
	public	float				appearAfterDuration;
	public	float				maxScale;
	public	Transform			target;			// must be assigned, can't have arrow without target!
	MeshRenderer				renderer;
	
	void Appear()
	{
		display = true;
	}
	
	// Use this for initialization
	void Start () {
		display = false;
		Destroy (gameObject, appearAfterDuration + duration);
		Invoke ("Appear", appearAfterDuration);
		renderer = GetComponentInChildren<MeshRenderer>();
		renderer.enabled = false;
	}
	
	Vector3 ArrowPositionTop(Vector3 targetPos)
	{
		return new Vector3(targetPos.x, 0.95f, Mathf.Abs(Camera.main.transform.position.x));
	}
	Vector3 ArrowPositionCircular(Vector3 targetPos)
	{
		float radius = 0.50f;
		targetPos.z = 0;
		// translate targetPos into a center-placed frame.
		Vector3 cPos = targetPos - new Vector3(0.5f, 0.5f, 0);
		// |k*cPos| = R => k = R/|cPos| 
		float k = radius / cPos.magnitude;
		// translate back into cp frame
		return new Vector3(0.5f + k*cPos.x, 0.5f + k*cPos.y, Mathf.Abs(Camera.main.transform.position.x));
	}
	
	// Update is called once per frame
	void Update () {
		if(target == null){
			Destroy(gameObject);
			return;
		}
		// --
		if(display && (!wink || (Time.frameCount % 30 > 6))) 	renderer.enabled = true;
		else													renderer.enabled = false;
		// --
		transform.LookAt(target);
	}
} // ArrowFollowsObject
