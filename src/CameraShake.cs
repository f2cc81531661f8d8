using UnityEngine;

[System.Serializable]
public class CameraShake : MonoBehaviour {

	public float maximumMagnitude = 1f;						// Max amount that the camera can shake by

	public float baseTranslationFactor = 0.01f;				// Shake effect amount on translation (position)
	public float baseRotationFactor = 0.01f;				// Shake effect amount on rotation

	public float decreaseRate = 1.0f;						// Rate at which magnitude decreases

	private float currentMagnitude = 0.0f;					// Current amount of the effect
	private Vector3 originalPosition;						// Original position of the camera
	private Quaternion originalRotation;					// Original rotation of the camera
	private Transform t;	//cash the transform to the local variable t

	/// <summary>
	/// Registers this instance in the static cameraShake field. IncreaseMagnitude goes through that
	/// field, so it only works once a CameraShake has run Start.
	/// </summary>
	public virtual void Start() {
		t = transform;
		cameraShake = this;
		//bit redundant incase the camera moves before the shake
		originalPosition = t.position;
		originalRotation = t.rotation;
	}

	public virtual void LateUpdate() {
		// The offset radius is baseTranslationFactor times magnitude. With the defaults that is at
		// most 0.01 units, decaying to zero in one second at decreaseRate 1.
		if (currentMagnitude>0) {
		
			// In MenuScene the base position is read from the current transform on every shaking
			// frame, not kept from Start.
			if (Application.loadedLevelName == "MenuScene") {
				originalPosition = t.position;
				originalRotation = t.rotation;
			}
			//camera translation
			t.position = originalPosition + Random.insideUnitSphere*baseTranslationFactor*currentMagnitude;

			//reduce the magnitude
			currentMagnitude -= decreaseRate * Time.deltaTime;
		}else{
			//if the magnitude is already 0 dont bother doing the above
			currentMagnitude = 0;
		}
	}

	//public function to increase the magnitude, called form external sources
	public static void IncreaseMagnitude(float amount) {
		// Shakes add up across calls but are capped at maximumMagnitude. With the default of 1, a
		// call with 2 still gives 1.
		cameraShake.currentMagnitude += amount;
		//clamp the value not to go above the maximum magnitude that has been set
		cameraShake.currentMagnitude = Mathf.Min(cameraShake.currentMagnitude, cameraShake.maximumMagnitude);
	}

	//cash the camera shake script in the self static variable so that it can be called really quickly by external sources
	static public CameraShake cameraShake;
}
