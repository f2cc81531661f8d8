/*
 * Moves the gloves with the player's touch. Start sets both gloves to one of two heights chosen by
 * the glove option. Update places this object under the touch, clamps its height and turns each
 * glove toward glovesTarget about the z axis only.
 */
using UnityEngine;

[System.Serializable]
public class GloveControls : MonoBehaviour {
	
	public float yLimit;

	public Transform gloveLeft;
	public Transform gloveRight;
	public Transform glovesTarget;

	Transform t;
	
	public virtual void Awake() {
		t = transform;
	}

	public virtual void Start() {
		//Si la opción es centrar los guantes, los pone a 0, en caso contrario arriba del todo
		Vector3 leftPosition = gloveLeft.localPosition;
		Vector3 rightPosition = gloveRight.localPosition;
		if(OptionsManager.isGloveCentered) {
			leftPosition.y = -0.2821016f;
			gloveLeft.localPosition = leftPosition;
			rightPosition.y = -0.2821016f;
			gloveRight.localPosition = rightPosition;
		} else {
			leftPosition.y = 0.6935802f;
			gloveLeft.localPosition = leftPosition;
			rightPosition.y = 0.6935802f;
			gloveRight.localPosition = rightPosition;
		}
	}
	
	public virtual void Update () {
		
		if (Input.touchCount>0) {
			
			// Projects the pointer 5 units in front of the main camera, then pins world z to 5 and
			// keeps y no lower than yLimit.
			t.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5.0f));
			Vector3 position = t.position;
			position.z = 5.0f;
			t.position = position;
			if (t.position.y < yLimit) {
				position = t.position;
				position.y = yLimit;
				t.position = position;
			}
			
			gloveLeft.LookAt(glovesTarget, Vector3.forward);
			gloveRight.LookAt(glovesTarget, Vector3.forward);
			
			// Zeroes the x and y Euler angles in two passes, so only the roll from LookAt remains.
			Vector3 angles = gloveLeft.rotation.eulerAngles;
			angles.x = 0;
			gloveLeft.rotation = Quaternion.Euler(angles);
			angles = gloveLeft.rotation.eulerAngles;
			angles.y = 0;
			gloveLeft.rotation = Quaternion.Euler(angles);
	
			angles = gloveRight.rotation.eulerAngles;
			angles.x = 0;
			gloveRight.rotation = Quaternion.Euler(angles);
			angles = gloveRight.rotation.eulerAngles;
			angles.y = 0;
			gloveRight.rotation = Quaternion.Euler(angles);
		}
	}
}
