/*
 * Looks up inspector-set animation curves by name; the input is divided by amplitude.x before
 * evaluation and the result is multiplied by amplitude.y.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurvesManager : MonoBehaviour
{
	
	static public CurvesManager manager ;
	
	[System.Serializable]
	public class CURVE
	{
		public string name ;
		public Vector2 amplitude ;
		public AnimationCurve curve ;
	}
	
	public List<CURVE> listCurves = new List<CURVE>() ;
	private Dictionary<string, CURVE> dicoCurves = new Dictionary<string, CURVE>() ;
		
	void Awake ()
	{		
		if ( manager == null )
		{
			manager = this ;
		}
		foreach ( CURVE curCurve in listCurves )
		{
			dicoCurves.Add(curCurve.name, curCurve) ;
		}		
	}
	
	public float EvaluateCurve(string curveName, float input )
	{
		CURVE value ;
		if ( dicoCurves.TryGetValue(curveName, out value) == false )
			return 0 ;
		// Amplitude (2, 10) with input 1 evaluates the curve at 0.5 and scales by 10; unknown
		// names give 0.
		return value.amplitude.y * value.curve.Evaluate(input / value.amplitude.x) ;
	}
};
