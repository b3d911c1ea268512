/*
 * Component with empty Start and Update; it holds no state and has no effect.
 */
using UnityEngine;

public class TapTapFeedback : MonoBehaviour
{
	private void Start(){}
	private void Update(){}
}
