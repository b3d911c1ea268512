/*
 * Trigger that sets jumperEnteredCollider when a collider named JumperCollider enters; the first
 * instance is registered as the static manager.
 */
using UnityEngine;

public class PoleVaultSuccessCollider : MonoBehaviour
{
	public static PoleVaultSuccessCollider manager;

    public bool jumperEnteredCollider;

	void Awake()
	{
		if(!manager)
		{
			manager = this;
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
        Debug.Log("PoleVaultSuccessCollider entered "+col.name);
        if(col.name.Equals("JumperCollider"))
        {
            jumperEnteredCollider = true;
            Debug.Log(col.name+"ENTERED PoleVaultSuccessCollider");
        }
	}
}
