/*
 * Scrolls the background material's texture offset with the camera's movement, using either its
 * position change or its yaw rate per second. InstantiateGFX must run first to supply the
 * material; until then Update does nothing.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour 
{
	private GameObject bckgGO;
	
	public bool cycleMaterial = false;
	public CYCLEDIR cycleDirection;
	public enum CYCLEDIR{X,Y,XY};
	public Camera movingCamera;
	public bool angularCameraMvtY;
	
	private Material bckgMaterialToCycle;
	
	public Vector2 bckgCycleSpeed;
	public Vector2 bckgCycleAngularSpeed;
	
	
	
	private Vector3 previousCameraPos = Vector3.zero;
	private float previousAngleY = 0;

	// Use this for initialization
	void Start ()
	{
		if(movingCamera)
		{
			previousCameraPos = movingCamera.transform.position;
			previousAngleY = movingCamera.transform.eulerAngles.y;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(cycleMaterial)
		{
			if(movingCamera && bckgMaterialToCycle && Time.deltaTime > 0)
			{
				Vector3 cameraMvt = Vector3.zero;
				
				// DeltaAngle returns previous minus current, wrapped; turning from 10 to 15
				// degrees in 0.1 s gives -50.
				float yaw = Mathf.DeltaAngle(movingCamera.transform.eulerAngles.y, previousAngleY) / Time.deltaTime;
				
				if(angularCameraMvtY)
				{
				}
				else
				{
					
					cameraMvt = (movingCamera.transform.position-previousCameraPos)/Time.deltaTime;
				}
				// These values feed the next frame's difference, so they are updated even when
				// nothing moved.
				previousCameraPos = movingCamera.transform.position;
				previousAngleY = movingCamera.transform.eulerAngles.y;
				
				Vector2 offsetVector = bckgMaterialToCycle.mainTextureOffset;
				
				switch(cycleDirection)
				{
				case CYCLEDIR.X:
					if(angularCameraMvtY)
						offsetVector.x+=yaw*bckgCycleAngularSpeed.x;
					else
						offsetVector.x+=cameraMvt.x*bckgCycleSpeed.x;
					break;
				case CYCLEDIR.Y:
					if(angularCameraMvtY)
						offsetVector.y+=yaw*bckgCycleAngularSpeed.y;
					else
						offsetVector.y+=cameraMvt.y*bckgCycleSpeed.y;
					break;
				case CYCLEDIR.XY:
					if(angularCameraMvtY)
					{
						offsetVector.x+=yaw*bckgCycleAngularSpeed.x;
						offsetVector.y+=yaw*bckgCycleAngularSpeed.y;
					}	
					else
					{
						offsetVector.x+=cameraMvt.x*bckgCycleSpeed.x;
						offsetVector.y+=cameraMvt.y*bckgCycleSpeed.y;
					}	
					break;
				}
				
				// Only part of each step is applied per frame (deltaTime*4, 8% at 0.02 s), which
				// smooths jumps.
				bckgMaterialToCycle.mainTextureOffset= Vector2.Lerp(bckgMaterialToCycle.mainTextureOffset, offsetVector, Time.deltaTime*4);
			}
		}
	}
	
	
	public void InstantiateGFX()
	{
		Destroy(bckgGO);
		bckgGO = Instantiate(MediaManager.manager.GetMedia("BACKGROUND")) as GameObject;
		
		if(bckgGO.GetComponentInChildren<MeshRenderer>())
		{
			// .material gives this renderer its own material copy, so scrolling does not affect
			// other objects that share the asset.
			bckgMaterialToCycle = bckgGO.GetComponentInChildren<MeshRenderer>().material;
		}
			
	}
	
}
