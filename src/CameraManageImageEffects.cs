using UnityEngine;

public class CameraManageImageEffects : MonoBehaviour
{

	void Awake()
	{
		AntialiasingAsPostEffect destroyAA = GetComponent<AntialiasingAsPostEffect>();
		
		Destroy(destroyAA);
		Destroy(this);
	}
}
