/*
 * Removes its own game object whenever its public Destroy method runs.
 */
using UnityEngine;

[System.Serializable]
public class GlassCrack : MonoBehaviour {
	public virtual void Destroy() {
		Destroy(gameObject);
	}
}
