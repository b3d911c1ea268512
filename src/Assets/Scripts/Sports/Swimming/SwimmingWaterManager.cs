/*
 * Keeps the water strip under this object's x and scrolls its textures with this object's
 * horizontal speed. InstantiateGFX replaces the water object and records its y and z, which
 * LateUpdate then holds fixed.
 */
using UnityEngine;

public class SwimmingWaterManager : MonoBehaviour 
{
	public static SwimmingWaterManager manager;
	
	
	private GameObject      waterGO;
	private Material[]      waterMaterialsToCycle;
	public  float           waterCycleSpeed;
	private Vector3         previousPos;
	
	
	private Vector3 waterInitPos;
	
	// Use this for initialization
	void Awake () 
	{
		if(!manager) manager = this;
		previousPos = transform.position;
	}
	
	public void Init()
	{
	}
	
	public void InstantiateGFX()
	{
		Destroy(waterGO);
		
		waterGO = Instantiate(MediaManager.manager.GetMedia("WATER")) as GameObject;
			
		if(waterGO)
		{
			waterInitPos = waterGO.transform.position;
		}
		
		Debug.Log("waterInitPos :" + waterInitPos);
		
		if(waterGO)
		{
			waterMaterialsToCycle = waterGO.renderer.materials;
		}
	}
	
	void LateUpdate() 
	{
		// Speed in units per second from last frame's x movement; each material's offset eases
		// toward offset + speedX * waterCycleSpeed at rate deltaTime * 4, so scrolling follows
		// motion smoothly and halts when still.
		float speedX = (transform.position-previousPos).x/Time.deltaTime;
		previousPos = transform.position;
		if(waterMaterialsToCycle!=null)
		{
			foreach(Material m in waterMaterialsToCycle)
			{
				m.mainTextureOffset = Vector2.Lerp(m.mainTextureOffset, new Vector2(m.mainTextureOffset.x + speedX*waterCycleSpeed, 0), Time.deltaTime*4);
			}
		}
		
		if(waterGO)
		{
			waterGO.transform.position = new Vector3(transform.position.x,waterInitPos.y,waterInitPos.z);
		}
	}
}
