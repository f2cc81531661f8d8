/*
 * Cycles every object tagged "Flag" through flagTextures, giving all of them the same next texture
 * once every animationDelay seconds.
 */
using UnityEngine;

[System.Serializable]
public class FlagManager : MonoBehaviour {

	public float animationDelay = 0.5f;
	public Texture[] flagTextures;
	
	int i;
	float animationCounter;
	GameObject[] flags;

	public virtual void Awake() {
		flags = GameObject.FindGameObjectsWithTag("Flag");
		animationCounter = Time.time;
	}

	public virtual void Update() {
		if (Time.time > animationCounter+animationDelay) {
			UpdateFlagAnimation();
			i++;
			animationCounter = Time.time;
		}
	}

	public virtual void UpdateFlagAnimation() {
		foreach (GameObject f in flags) {

			// Wraps the shared index: with 3 textures, i runs 0, 1, 2, and then 3 resets to 0.
			if (i >= flagTextures.Length)
				i = 0;
			f.GetComponent<Renderer>().sharedMaterial.mainTexture = flagTextures[i];
		}
	}
}
