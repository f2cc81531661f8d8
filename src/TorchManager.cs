/*
 * Places randomly chosen torch prefabs near the positions tagged "TorchPosition" when the scene
 * starts.
 */
using UnityEngine;

[System.Serializable]
public class TorchManager : MonoBehaviour {
	
	public GameObject[] torches;
	private GameObject[] torchPositions;
	
	public virtual void Awake () {
		torchPositions = GameObject.FindGameObjectsWithTag( "TorchPosition" );
	}
	
	public virtual void Start () {
		// One torch per tagged position, but each picks its position at random, so some positions
		// may get several and others none.
		foreach ( GameObject torch in torchPositions ){
			var torchId = Random.Range( 0, torches.Length );
			var torchPositionId = Random.Range( 0, torchPositions.Length );
			var position = Random.insideUnitSphere * 10;
			Instantiate( torches[ torchId ], torchPositions[ torchPositionId ].transform.position + position, Quaternion.identity );
		}
	}
}
