/*
 * Destroys its own game object as soon as it starts.
 */
using UnityEngine;

public class DestroyIfAndroid : MonoBehaviour 
{
	void Start () 
	{
		Destroy(gameObject);
	}
}
