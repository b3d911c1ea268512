/*
 * Removes the antialiasing effect from this object on wake, then itself.
 */
using UnityEngine;

public class CameraManageImageEffects : MonoBehaviour
{

	void Awake()
	{
		Destroy(GetComponent<AntialiasingAsPostEffect>());
		Destroy(this);
	}
}
