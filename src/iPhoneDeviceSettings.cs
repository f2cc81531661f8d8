using UnityEngine;

[System.Serializable]
public enum ConstraintAxis
{
	X,
	Y,
	Z
}

[System.Serializable]
public enum ControlState
{
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}

[System.Serializable]
public class iPhoneDeviceSettings : MonoBehaviour {
	/// <summary>
	/// The screen stays on while the app runs.
	/// </summary>
	public virtual void Awake () { Screen.sleepTimeout = SleepTimeout.NeverSleep; }
}
