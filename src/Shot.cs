/*
 * Plays a kick sequence and launches a ball with a random swerve. UpdateAnimation waits for the
 * length of the "angry" clip, then plays "animKick" and shows the bola2 renderer. ShootOnce hides
 * bola2, spawns a copy of the ball prefab at instantiateTransform moving toward negative z, points
 * ballShadow at it, and deactivates this object. ShowBall and HideBall toggle the renderer at the
 * spawn point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Shot : MonoBehaviour {

	public GameObject ball;
	public float speed;
	public Vector2 swerveRange;
	private Vector2 randomForce;
	public FollowTarget ballShadow;
	public Transform instantiateTransform;
	public Animation animationTarget;
	public Animation animationTarget2;
	public GameObject bola2;

	public virtual IEnumerator UpdateAnimation () {
		yield return new WaitForSeconds ( animationTarget["angry"].length);
		animationTarget.Play("animKick");
		bola2.GetComponent<Renderer>().enabled = true;
	}

	public virtual void ShootOnce (){
		bola2.GetComponent<Renderer>().enabled = false;
		randomForce.x = Random.Range( -swerveRange.x, swerveRange.x );
		randomForce.y = Random.Range( 3f, swerveRange.y );	
		var instance = (GameObject)Instantiate(ball, instantiateTransform.position, Quaternion.identity );
		instance.GetComponent<Rigidbody>().velocity = new Vector3( randomForce.x, randomForce.y, -speed);
	    ballShadow.target = instance.transform;
	    // The rest of this call still runs after deactivation, so the three-second Destroy is
	    // still scheduled.
	    gameObject.SetActive(false);
	    Destroy(instance, 3f);
	}

	public virtual void ShowBall(){
		animationTarget2.Play("kick");
		instantiateTransform.GetComponent<Renderer>().enabled = true;
	}

    public virtual void HideBall(){
		instantiateTransform.GetComponent<Renderer>().enabled = false;
	}
}
