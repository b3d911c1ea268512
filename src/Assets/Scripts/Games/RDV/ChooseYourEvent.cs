/*
 * Declares a component class that has no members of its own.
 */
using UnityEngine;

public class ChooseYourEvent : MonoBehaviour {
}
