using UnityEngine;

[System.Serializable]
public class TimeSpeedController : MonoBehaviour {
	public virtual void Update () {
		// Editor only. Each press steps timeScale by 1, not below 0, and KeypadMultiply resets it to
		// normal speed.
		if( Application.platform == RuntimePlatform.WindowsEditor ||  Application.platform == RuntimePlatform.OSXEditor ) {
			if(Input.GetKeyDown(KeyCode.KeypadPlus)) {
				Time.timeScale += 1;
				Debug.Log("Current Timescale: " + Time.timeScale);
			}
		
			else if(Input.GetKeyDown(KeyCode.KeypadMinus)) {
				Time.timeScale = Mathf.Max(0, Time.timeScale - 1);
				Debug.Log("Current Timescale: " + Time.timeScale);
			}
		
			else if(Input.GetKeyDown(KeyCode.KeypadMultiply)) {
				Time.timeScale = 1;
				Debug.Log("Current Timescale: " + Time.timeScale);
			}
		}
	}
}
