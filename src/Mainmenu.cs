/*
 * Runs the main menu. Start finds the AguantaInfo component on "ObjetoInfo", which must exist,
 * starts the music if sound is on and plays the logo intro once. Update handles button presses,
 * starts pulsing the logo after 1.5 seconds and lets a double tap skip the intro.
 */
using UnityEngine;

[System.Serializable]
public class Mainmenu : MonoBehaviour {
	public Camera UICamera;
	public GameObject logo;
	public GameObject playButton, optionsButton, gameCenterButton;
	    
	GameObject objetoinfo; //Necesario obtener el valor si está activado el sonido o no
    
	public AudioSource music;
	
    bool logoPlayed;
	bool playPlayed;
	bool optionsPlayed;
	bool gameCenterPlayed;
	bool musicStarted;
	bool isAnimationSkipped;
	
	float offsetLastPosition;

	public AguantaInfo scriptInfo;

	public virtual void Start() {
	
		objetoinfo=GameObject.Find("ObjetoInfo");
		scriptInfo=objetoinfo.GetComponent<AguantaInfo>();
	
		StartMusic();
		AnimateLogo();
	}

	public virtual void Update() {
		UpdateMouseBehaviour();
		PulseLogo();

		if(Input.touchCount>0){
			if(Input.GetTouch(0).tapCount>1) {
				SkipAnimation();
			}
		}
	}

	public virtual void UpdateMouseBehaviour() {
		if (Input.GetMouseButton(0)) {
			RaycastHit hit;
			Ray ray = UICamera.ScreenPointToRay(Input.mousePosition);

			// Casts up to 10 units from the UI camera; the hit object's name picks a scene to load
			// or a page to open, and other names do nothing.
			if (Physics.Raycast(ray, out hit, 10)) {
				switch(hit.transform.name){
				case "buttonPlay":
					Application.LoadLevel("PartidoOTorneo");
					break;
				case "buttonOptions":
					Application.LoadLevel("PanOptions");
					break;
				case "buttonHow":
					Application.LoadLevel("PanHowToPlay");
					break;
				case "buttonGameCenter":
					Application.OpenURL("http://ads.example/anuncios/AdsPageSoccer2015.html");
					break;
				}
			}
		}
	}

	public virtual void StartMusic() {
		if(scriptInfo.IsSounded == true){
			if (!musicStarted) {
				music.Play();
				musicStarted = true;
			}
		}
	}

	public virtual void AnimateLogo() {
		if (!logoPlayed) {
			logo.GetComponent<Animation>().Play("animMenuLogo");
			logoPlayed = true;
		}
	}

	public virtual void PulseLogo() {
		if (Time.timeSinceLevelLoad > 1.5f) {
			logo.GetComponent<Animation>().Play("animLogoPulse");
		}
	}

	public virtual void DestroyFadeInPlane() {
	}

	public virtual void SkipAnimation() {
		//We skip the cutscene animation if we are before the camera animation has ended. (480000+1196*33)-200=520000
		if(isAnimationSkipped == false && music.timeSamples<520000 && GetComponent<Animation>()["animMainMenuCamera"].time<12.0f) {
			DestroyFadeInPlane();
			GetComponent<Animation>()["animMainMenuCamera"].time=12.0f;
			GetComponent<Animation>().Sample();
			music.timeSamples = 520000;
			isAnimationSkipped = true;
		}
	}
}
