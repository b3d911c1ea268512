// Stand-in for EZ GUI's AutoSpriteControlBase: a tappable sprite control; keeps its data, label text and the method to invoke when tapped.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public abstract class AutoSpriteControlBase : SpriteBase
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	public string text;
	public SpriteText spriteText;
	bool m_controlIsEnabled = true;

	public object Data { get; set; }

	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public string Text
	{
		get { return spriteText != null ? spriteText.Text : text; }
		set
		{
			text = value;
			if (spriteText == null)
				spriteText = GetComponentInChildren<SpriteText>();
			if (spriteText != null)
				spriteText.Text = value;
		}
	}

	// A press on the control (called by the host).
	public virtual void Tap()
	{
		if (!AcceptsTap())
			return;
		InvokeMethod();
	}

	protected bool AcceptsTap()
	{
		if (UIManager.instance != null && !UIManager.instance.enabled)
			return false;
		return controlIsEnabled && gameObject.activeInHierarchy;
	}

	// Like MonoBehaviour.Invoke(methodToInvoke, 0), but at once.
	protected void InvokeMethod()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
			return;
		for (Type t = scriptWithMethodToInvoke.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo method = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method == null)
				continue;
			try
			{
				method.Invoke(scriptWithMethodToInvoke, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return;
		}
		Debug.LogError("Trying to Invoke method: " + scriptWithMethodToInvoke.GetType().Name + "." + methodToInvoke + " couldn't be called.");
	}
}
