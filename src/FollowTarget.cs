using UnityEngine;

[System.Serializable]
public class FollowTarget : MonoBehaviour {

	public Transform target;
	public Vector3 offset;

	Transform t;

	public virtual void Awake () {
		t = transform;
	}
	
	public virtual void Update () {
		//if there is a target
		if (target) {
			//follow the target
			t.position = target.position + offset;
		}else{
			//move out of view
			t.position = new Vector3(0,-10,0);
		}
	}
}
