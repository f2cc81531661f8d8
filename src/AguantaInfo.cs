/*
 * Holds one flag, true by default; when it is false, the menu music stays off.
 */
using UnityEngine;

[System.Serializable]
public class AguantaInfo : MonoBehaviour {
	public bool IsSounded = true;
}
