// Stand-in for EZ GUI's UIManager: the scene's input dispatcher; while it is disabled, controls ignore taps.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager s_Instance;

	public static UIManager instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = FindObjectOfType(typeof(UIManager)) as UIManager;
			return s_Instance;
		}
	}

	void Awake()
	{
		s_Instance = this;
	}

	void OnDestroy()
	{
		if (ReferenceEquals(s_Instance, this))
			s_Instance = null;
	}
}
