/*
 * Reparents the assigned camera under this object with its local x set to zero, removes the
 * camera's CameraFollowsTarget component, then removes itself so this runs only once.
 */
using UnityEngine;

public class SetCameraAsChild : MonoBehaviour
{
	public Camera camera;
	// Use this for initialization
	void Start () 
	{
		camera.transform.parent = transform;
		camera.transform.localPosition = new Vector3(0f, camera.transform.localPosition.y, camera.transform.localPosition.z);
		Destroy(camera.GetComponent<CameraFollowsTarget>());
		Destroy(this);
	}
}
