// Stand-in for EZ GUI's UIStateToggleBtn: a button cycling through named states; Tap() goes to the next state, then invokes.
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] stateNames = { "ON", "OFF" };
	public int defaultState;
	int curStateIndex;

	public int StateNum
	{
		get { return curStateIndex; }
	}

	public string StateName
	{
		get { return stateNames[curStateIndex]; }
	}

	protected virtual void Awake()
	{
		curStateIndex = defaultState;
	}

	public void SetToggleState(int s)
	{
		curStateIndex = s % stateNames.Length;
	}

	public void SetToggleState(string stateName)
	{
		for (int i = 0; i < stateNames.Length; i++)
		{
			if (stateNames[i] == stateName)
			{
				SetToggleState(i);
				return;
			}
		}
	}

	public void ToggleState()
	{
		SetToggleState(curStateIndex + 1);
	}

	public override void Tap()
	{
		if (!AcceptsTap())
			return;
		ToggleState();
		InvokeMethod();
	}
}
