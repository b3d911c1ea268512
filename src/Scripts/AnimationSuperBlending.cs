using UnityEngine;
using System.Collections.Generic;

public class AnimationSuperBlending : MonoBehaviour {
	
	public class ANIMBLEND
	{
		public string clipToPlay;
		public Vector2 logPos;
		public Vector3 centerPosAtLogPos;
		public int logPosLinear;
		public float normalizedTime;
		public float blendFactor;
		
		public ANIMBLEND()
		{}
		public ANIMBLEND(ANIMBLEND animBlend)
		{
			this.clipToPlay = animBlend.clipToPlay;
			this.logPos = animBlend.logPos;
			this.centerPosAtLogPos = animBlend.centerPosAtLogPos;
			this.logPosLinear = animBlend.logPosLinear;
			this.normalizedTime = animBlend.normalizedTime;
			this.blendFactor = animBlend.blendFactor;
		}
		
		public override string ToString ()
		{
			return clipToPlay+" logPos = "+logPos+" normalizedTime = "+normalizedTime+" blendFactor = "+blendFactor;
		}
	}
	
	static public AnimationSuperBlending 	manager;
	
	// Touch status
	[HideInInspector]
	public	bool					screenHasBeenTouchedAtLeastOnce = false;
	
	// Inner variables
	new Animation					animation;
    public GameObject				fingerWave;
	public	Camera					camera;
	public	Camera					cameraGUI;
	public 	Vector2					matrixLogSize;	// logical size
	Vector2							matrixDelta;	// logical size
	Vector2							matrixSpaceOffset;
	List<ANIMBLEND>					listAnimBlends = new List<ANIMBLEND>(4);
	List<ANIMBLEND>					previousListAnimBlends = new List<ANIMBLEND>(4);
	float							coefBlendIdle = 1.0f;
	Vector3							targetPos = Vector3.zero;
	
	// settings
	public	string					clipToPlay;
	public	string					clipIdle;
	public	float					speedBlendIdle;
	public 	bool					debug = false;
	public 	Material				materialCubeDebug;
	
	//--------------------------------------------
	
	void Awake()
	{
		if(!manager) manager = this;
	}
	
	// Use this for initialization
	void Start () {
		// automatic init
		if(!cameraGUI) 	cameraGUI = GameObject.Find ("CameraGUI").camera;
	}
	
	private float speedFeetFollowFinger
	{
		get
		{
			return FootballVariables.manager.speedFeetFollowFinger;
		}
	}
	
	private float matrixOffsetY
	{
		get
		{
			return FootballVariables.manager.matrixOffsetY;
		}
	}
	
	private float matrixSizeX
	{
		get
		{
			return FootballVariables.manager.matrixSizeX;
		}
	}
	
	private float matrixSizeY
	{
		get
		{
			return FootballVariables.manager.matrixSizeY;
		}
	}
	
	public 	Vector2			matrixSpaceSize		{	get {return new Vector2(matrixSizeX, matrixSizeY);}		}
	
	public void Stop()
	{
		for(int k = 0; k < 4; k++)
		{
			animation.Stop(listAnimBlends[k].clipToPlay);
		}
	} // Stop
	
	public void Init(Animation animation)
	{
		if(listAnimBlends.Count > 0) return;
		
		this.animation = animation;
		
		// add animations
		for(int k = 0; k < 4; k++)
		{
			listAnimBlends.Add(new ANIMBLEND());
		}
		matrixDelta = new Vector2(matrixSpaceSize.x/matrixLogSize.x, matrixSpaceSize.y/matrixLogSize.y);
		matrixSpaceOffset = new Vector2(-matrixSpaceSize.x/2.0f + matrixDelta.x/2.0f, matrixOffsetY);
		// create anims
		for(int k = 0; k < 4; k++)
		{
			listAnimBlends[k].clipToPlay = clipToPlay+k.ToString();
			listAnimBlends[k].blendFactor = 0;
			animation.AddClip(animation[clipToPlay].clip, listAnimBlends[k].clipToPlay);
			animation[listAnimBlends[k].clipToPlay].layer = k;
			animation[listAnimBlends[k].clipToPlay].blendMode = AnimationBlendMode.Blend;
			animation[listAnimBlends[k].clipToPlay].speed = 0;
			animation.Play(listAnimBlends[k].clipToPlay);
		}
		// ---------------- debug ----------------
		if(debug)
		{
			for(int i = 0; i < matrixLogSize.x; i++)
			{
				for(int j = 0; j < matrixLogSize.y; j++)
				{
					GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
					cube.transform.localScale = new Vector3(matrixDelta.x, matrixDelta.y, 0);
					cube.transform.localPosition = new Vector3(matrixSpaceOffset.x + i*matrixDelta.x,
						matrixSpaceOffset.y + j*matrixDelta.y, 0);
					Material mat = new Material(materialCubeDebug);
					mat.color = new Color(mat.color.r,mat.color.g,mat.color.b,((i+j)%2+1)*0.1f);
					cube.renderer.material = mat;
					cube.transform.parent = transform;
				} // each j
			} // for each i
		}
	} // init
	
	Vector2 ComputeLogPosHorse(Vector3 worldPos)
	{
		Vector3 delta = worldPos - (Vector3)matrixSpaceOffset
			+ (Vector3)matrixDelta*0.5f;
		int logPosX = (int)Mathf.Clamp((int)(delta.x/matrixDelta.x),0,matrixLogSize.x-1);
		int logPosY = (int)Mathf.Clamp((int)(delta.y/matrixDelta.y),0,matrixLogSize.y-1);
		return new Vector2(logPosX, logPosY);
	}
	Vector2 ComputeLogPosGreater(Vector3 worldPos)
	{
		Vector3 delta = worldPos - (Vector3)matrixSpaceOffset;
		int logPosX = (int)Mathf.Clamp((int)(delta.x/matrixDelta.x),0,matrixLogSize.x-1);
		int logPosY = (int)Mathf.Clamp((int)(delta.y/matrixDelta.y),0,matrixLogSize.y-1);
		return new Vector2(logPosX, logPosY);
	}
	int ComputeLogPosLinear(Vector2 logPos)
	{
		int linearPos;
		int parity = (int)logPos.y%2;
		if(parity == 0)
		{
			linearPos = (int)(logPos.x + logPos.y*matrixLogSize.x);
		}else
		{
			linearPos = (int)(matrixLogSize.x-1-logPos.x + logPos.y*matrixLogSize.x);
		}
		return linearPos;
	}
	Vector3 CenterPositionAtLogPos(Vector2 logPos)
	{
		return new Vector3(matrixSpaceOffset.x + logPos.x * matrixDelta.x,
			matrixSpaceOffset.y + logPos.y * matrixDelta.y);
	}
	void ComputeAnimBlends(Vector3 worldFingerPos)
	{
		// -- compute geometry
		Vector2 greaterLogPos = ComputeLogPosGreater(worldFingerPos);
		Vector2 anotherLogPosX = greaterLogPos, anotherLogPosY = greaterLogPos;
		anotherLogPosX.x = Mathf.Clamp(anotherLogPosX.x + Mathf.Sign(worldFingerPos.x-CenterPositionAtLogPos(greaterLogPos).x),0,matrixLogSize.x-1);
		anotherLogPosY.y = Mathf.Clamp(anotherLogPosY.y + Mathf.Sign(worldFingerPos.y-CenterPositionAtLogPos(greaterLogPos).y),0,matrixLogSize.y-1);
		// -- assign log positions
		listAnimBlends[0].logPos = greaterLogPos;
		listAnimBlends[1].logPos = anotherLogPosX;
		listAnimBlends[2].logPos = anotherLogPosY;
		listAnimBlends[3].logPos = new Vector2(anotherLogPosX.x, anotherLogPosY.y);
		// --
		// compute values for each log pos
		foreach(ANIMBLEND animBlend in listAnimBlends)
		{
			animBlend.logPosLinear = ComputeLogPosLinear(animBlend.logPos);
			animBlend.normalizedTime = 1.0f/(matrixLogSize.x*matrixLogSize.y-1.0f)*((float)(animBlend.logPosLinear));
			animBlend.normalizedTime = Mathf.Clamp01(animBlend.normalizedTime);
			animBlend.centerPosAtLogPos = CenterPositionAtLogPos(animBlend.logPos);
		}
		// compute factors
		Vector2 factorPoint = Vector2.one;
		if(greaterLogPos == anotherLogPosX)
		{
			factorPoint.x = 1.0f;
		}else
		{
			factorPoint.x = 1.0f - Mathf.Abs(worldFingerPos.x-listAnimBlends[0].centerPosAtLogPos.x)/
				Mathf.Abs(listAnimBlends[1].centerPosAtLogPos.x  - listAnimBlends[0].centerPosAtLogPos.x);
		}
		if(greaterLogPos == anotherLogPosY)
		{
			factorPoint.y = 1.0f;
		}else
		{
			factorPoint.y = 1.0f - Mathf.Abs(worldFingerPos.y-listAnimBlends[0].centerPosAtLogPos.y)/
				Mathf.Abs(listAnimBlends[2].centerPosAtLogPos.y  - listAnimBlends[0].centerPosAtLogPos.y);
		}
		// finish to assign blend factor
		listAnimBlends[0].blendFactor = factorPoint.x*factorPoint.y;
		listAnimBlends[1].blendFactor = (1.0f-factorPoint.x)*factorPoint.y;
		listAnimBlends[2].blendFactor = factorPoint.x*(1.0f-factorPoint.y);
		listAnimBlends[3].blendFactor = (1.0f-factorPoint.x)*(1.0f-factorPoint.y);
	} // ComputeAnimBlends
	
	Vector3 ComputeWorldFingerPos(Vector3 fingerScreenPos)
	{
		Ray camRay = camera.ScreenPointToRay(fingerScreenPos);
		Plane floorPlane = new Plane(Vector3.forward, Vector3.zero);
		float t;
		floorPlane.Raycast(camRay, out t);
		return camRay.GetPoint(t);
	}
	
	// Update is called once per frame
	void Update () {
		if(!animation) return;
		
		Vector3 worldFingerPos = Vector3.zero;
		Vector2 screenFingerPos = Vector2.zero;
		if(FootballPlayer.manager.step == FootballPlayer.STEP.run)
		{
			// read touch system
			if(Input.touchCount > 0)
			{
				screenFingerPos = Input.touches[0].position;
				screenHasBeenTouchedAtLeastOnce = true;
				worldFingerPos = ComputeWorldFingerPos(screenFingerPos);
			}
			if(worldFingerPos != Vector3.zero)
			{
				coefBlendIdle = Mathf.Clamp01(coefBlendIdle - speedBlendIdle*TimeManager.manager.deltaTime);
				targetPos = Vector3.Lerp(targetPos, worldFingerPos,
				          TimeManager.manager.deltaTime*speedFeetFollowFinger);
				
				// set position
				fingerWave.transform.position = cameraGUI.ScreenToWorldPoint(new Vector3(screenFingerPos.x,screenFingerPos.y, -cameraGUI.transform.position.z));
				fingerWave.active = true;
			}else
			{
				coefBlendIdle = Mathf.Clamp01(coefBlendIdle + speedBlendIdle*TimeManager.manager.deltaTime/3.0f);
				targetPos = Vector3.Lerp(targetPos, worldFingerPos,
				          TimeManager.manager.deltaTime*speedFeetFollowFinger/2.0f);
				
				// deactivate finger wave
				fingerWave.active = false;
			}
			
			ComputeAnimBlends(targetPos);
			// idle
			animation[clipIdle].weight = coefBlendIdle;
			if(coefBlendIdle == 0) 	animation.Stop(clipIdle);
			else					animation.Play(clipIdle);
			// play anims
			for(int k = 0; k < listAnimBlends.Count; k++)
			{
				animation[listAnimBlends[k].clipToPlay].normalizedTime = listAnimBlends[k].normalizedTime;
				animation[listAnimBlends[k].clipToPlay].weight = listAnimBlends[k].blendFactor*(1.0f-coefBlendIdle);
			}
		}else
		{
			if(coefBlendIdle == 0) 	animation.Play(clipIdle);
			coefBlendIdle = Mathf.Clamp01(coefBlendIdle + speedBlendIdle*Time.deltaTime);
			// play anims
			for(int k = 0; k < listAnimBlends.Count; k++)
			{
				animation[listAnimBlends[k].clipToPlay].normalizedTime = listAnimBlends[k].normalizedTime;
				animation[listAnimBlends[k].clipToPlay].weight = listAnimBlends[k].blendFactor*(1.0f-coefBlendIdle);
			}
			fingerWave.active = false;
		}
	} // update
} // AnimationSuperBlending
