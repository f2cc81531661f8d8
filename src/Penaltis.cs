using UnityEngine;

[System.Serializable]
public class Penaltis : MonoBehaviour {
	
	//Static, so the tally lasts while the scene is loaded again for each penalty
	public static int goles;
	public static int paradas;
	
	public virtual void HanTirado(bool gol) {
		if (gol) {
			goles++;
		} else {
			paradas++;
		}
		Debug.Log("Goles: " + goles + ", paradas: " + paradas);
	}
}
