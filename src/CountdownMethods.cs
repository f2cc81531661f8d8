using UnityEngine;

[System.Serializable]
public class CountdownMethods : MonoBehaviour {
	
	public Texture2D[] countdownTextures;
	public Animation shooterAnimation;
	
	/// <summary>
	/// Static, and only ever set to true in this class.
	/// </summary>
	public static bool isDone;
	
	public virtual void Start() {
		//Si la cuenta atrás está activada
		if(OptionsManager.isCountdown) {
			// In this branch nothing starts the shooter here. It only starts when SetToDone is
			// called.
			GetComponent<Animation>().Play();
		//En caso contrario la llamamos directamente y empezamos el juego
		} else {
			isDone = true;
			StartGame();
		}
	}
	
	public virtual void SetTextureTo(int val) {
		// val indexes countdownTextures directly.
		GetComponent<Renderer>().material.mainTexture = countdownTextures[val];
	}
	
	public virtual void SetToDone() {
		isDone = true;
		StartGame();
	}
	
	public virtual void StartGame() {
		shooterAnimation.Play();
	}
	
	public virtual void PlayAudio(AudioClip clip) {
		AudioSource.PlayClipAtPoint(clip, transform.position);
	}
}
