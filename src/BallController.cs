using UnityEngine;

/// <summary>
/// Runs one shot: a decaying sideways swerve, spin, and one outcome reported to Penaltis.HanTirado,
/// true for a goal and false for out or saved.
/// </summary>
[System.Serializable]
public class BallController : MonoBehaviour {
    
    #region PUBLIC
		public float swerveAmount;
		public GameObject[] glassCrack; //Prefabs para los agujeros de cristal
		#region SOUNDS 
			public AudioClip gloveSound;
			public AudioClip ballSound;
			public AudioClip glassSound;
		#endregion
	#endregion
	
	#region PRIVATE
		//Variables de configuracion y casteos
		private GameObject goalPlane; //Objeto del GoalPlane
		private Transform uiTransform; //Transform del UI
		
		private float randomForce;
		
		private float savedCounter;
		
		private Penaltis penal;
	#endregion

	#region FUNCIONES

		public virtual void Awake() {
			
			//Asignamos las variables a su valor correspondiente
			goalPlane = GameObject.Find("GoalPlane");
			uiTransform = GameObject.Find("UI").transform;
			
			savedCounter = Time.time;
			
			// A random pitch makes repeated shots sound different.
			GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.2f);

		}

	    public virtual void Start() {
	    	// The swerve is picked once per shot, from -swerveAmount to swerveAmount.
	    	randomForce = Random.Range(-swerveAmount, swerveAmount);
	    }
	
	    public virtual void FixedUpdate() {
	    	
	    	GetComponent<Rigidbody>().AddForce(new Vector3(randomForce, 0, 0));
	    	// The force shrinks 10% each physics step, so the swerve acts early. For example, 10
	    	// becomes 9, then 8.1.
	    	randomForce *= 0.9f;
	    	
	    	//Gira la pelota
	    	Quaternion deltaRotation = Quaternion.Euler(new Vector3(0, 1000, 0) * Time.deltaTime);
	    	deltaRotation.x *= 0.005f;
			GetComponent<Rigidbody>().MoveRotation(GetComponent<Rigidbody>().rotation * deltaRotation);
	    	
	    	//Si han pasado 2 segundos sin interaccionar con nada, salta el texto de Parado
	    	//Animacion del SavedText
			if(Time.time > savedCounter + 2) {
				Destroy(gameObject.GetComponent<Collider>());
				penal = GameObject.Find("Main Camera").GetComponent<Penaltis>();
				Debug.Log("Llamada1");
				penal.HanTirado(false);
	    		
				uiTransform.Find("SavedPlane").GetComponent<Animation>().Play("animUIDynamicScaleShort");
				
		    	// Reported once: the timeout does not fire again for this ball.
		    	savedCounter = float.PositiveInfinity;
			}

	    }
	
	    public virtual void OnCollisionEnter(Collision other) {
	    	
	    	if (other.collider.name == "Goal") {
	    		//Instanciar cristal pierde guantes
	    		GameObject crack = (GameObject)Instantiate(glassCrack[Random.Range(0, glassCrack.Length)], other.contacts[0].point, Quaternion.identity);
	    		Vector3 crackAngles = crack.transform.rotation.eulerAngles;
	    		crackAngles.x = 270;
	    		crack.transform.rotation = Quaternion.Euler(crackAngles);
	    	
	    		//Llamada a la funccion HanTirado del archivo Penalties
	    		
	    		penal = GameObject.Find("Main Camera").GetComponent<Penaltis>();
				Debug.Log("Llamada2");
	    		// Reports the goal before this object is destroyed below.
	    		penal.HanTirado(true);
	    	
	    		//Play del sonido de cristal
	    		AudioSource.PlayClipAtPoint(glassSound, transform.position);
	    	
	    		//Play del shake de la cámara
	    		CameraShake.IncreaseMagnitude(2);
	    	
	    		//Play de la animación GOAL!
	    		goalPlane.GetComponent<Animation>().Play("animUIDynamicScale");
	    		
	    		if(OptionsManager.isVibration) {
	    			Handheld.Vibrate();
	    		}
		    	
		    	// Destroying the ball also stops the saved timeout, so a goal is reported only
		    	// once.
		    	Destroy(gameObject);
	    		
	    	} else if (other.collider.name == "Glove") {
	    		other.gameObject.GetComponent<Animation>().Play("animGloveWobble");
	    		GetComponent<AudioSource>().clip = gloveSound;
	    		GetComponent<AudioSource>().Play();
	    	} else if (other.collider.name == "Ground") {
	    		GetComponent<AudioSource>().clip = ballSound;
	    		// A ground bounce picks a new pitch. A glove hit keeps the last one.
	    		GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.2f);
	    		GetComponent<AudioSource>().Play();
	    	}

	    }
	    
	    public virtual void OnTriggerEnter(Collider col) {
	    	// Out is reported as not scored, like a save, but shows OutPlane instead.
	    	if (col.name == "Out") {
	    		penal = GameObject.Find("Main Camera").GetComponent<Penaltis>();
	    		Debug.Log("Llamada3");
	    		penal.HanTirado(false);
	    			
	    		uiTransform.Find("OutPlane").GetComponent<Animation>().Play("animUIDynamicScale");
	    		
	    		Destroy(gameObject);
	    	}
	    }

    #endregion
}
