/*
 * Holds the static vibration, countdown and glove-centering options that other scripts read, and
 * repaints the on/off buttons every frame to match their current values.
 */
using UnityEngine;

[System.Serializable]
public class OptionsManager : MonoBehaviour {
	
	public Texture2D texOnNormal, texOnActive, texOffNormal, texOffActive;
	public Renderer vibrationOnButton, vibrationOffButton, countdownOnButton, countdownOffButton;
	
	//NEW OPTIONS
	public static bool isVibration = true;
	public static bool isCountdown = true;
	public static bool isGloveCentered = false;
	
	public virtual void Update() {
		UpdateButtonTextures();
	}
	
	public virtual void UpdateButtonTextures() {
		#region VIBRATION
		// For each option, the button matching the current value gets its active texture and the
		// other gets its normal one; .material gives each renderer its own material copy.
		if (isVibration) {
			vibrationOnButton.material.mainTexture = texOnActive;
			vibrationOffButton.material.mainTexture = texOffNormal;
		} else {
			vibrationOnButton.material.mainTexture = texOnNormal;
			vibrationOffButton.material.mainTexture = texOffActive;
		}
		#endregion
		
		#region COUNTDOWN
		if (isCountdown) {
			countdownOnButton.material.mainTexture = texOnActive;
			countdownOffButton.material.mainTexture = texOffNormal;
		} else {
			countdownOnButton.material.mainTexture = texOnNormal;
			countdownOffButton.material.mainTexture = texOffActive;
		}
		#endregion
	}
}
