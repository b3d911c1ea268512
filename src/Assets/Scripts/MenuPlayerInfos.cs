using UnityEngine;

/// <summary>
/// Holds references only; Start and Update do nothing.
/// </summary>
public class MenuPlayerInfos : MonoBehaviour 
{
	public SpriteText sprTxtPseudo;
	public SpriteText sprTxtPoints;
	public SpriteText sprTxtCredits;

	public MeshRenderer rendererFlag;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
