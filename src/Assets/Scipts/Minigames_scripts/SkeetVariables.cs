/*
 * Registers the first instance as manager, and in Awake runs the base setup, builds the setups and
 * applies setup 0.
 */
using UnityEngine;

public class SkeetVariables : EventVariables 
{
	public static SkeetVariables manager;

	public float booster1Coef1;
	public float booster1Coef2;
	public float booster2Coef1;
	public float booster2Coef2;

	public string VARIABLES = "-----------------------------------------------------------------";

	void Awake()
	{
		awake ();
		if (!manager) manager = this;



		InitSetups();

		AffectVariables(0);
	}

	public void Init()
	{
	}
}
