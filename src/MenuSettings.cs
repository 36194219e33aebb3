/*
 * Drives a settings screen where each option button toggles a value held in UserSettings, and
 * indicator sprites are re-synced from those values every frame. All buttons share one press
 * model: a down or enter event darkens a free button and records it in buttonTouched, an exit
 * restores it, and a click acts only on the button that was recorded. Leaving for another scene
 * starts a fade to black and sets an action flag, and Update loads the scene once the fade has
 * finished. Back and the Escape key also write the settings to PlayerPrefs first.
 */
using UnityEngine;

public class MenuSettings : MonoBehaviour {
	
	[SerializeField]
	Button back;
	[SerializeField]
	Button calibrate;
	[SerializeField]
	Button tutorial;
	[SerializeField]
	Button invertAxis;
	[SerializeField]
	Button cameraMotion;
	[SerializeField]
	Button shadows;
	[SerializeField]
	GameObject ballCamera;
	[SerializeField]
	GameObject ballAxis;
	[SerializeField]
	GameObject ballShadows;
	[SerializeField]
	Button sound;
	[SerializeField]
	GameObject soundOn;
	[SerializeField]
	GameObject soundOff;
	[SerializeField]
	GameObject btnBall;
	/// <summary>
	/// Original color of the currently pressed button, captured on press and put back on exit or
	/// click. One field is enough because buttonTouched lets only one button be pressed at a time.
	/// </summary>
	Color colorButton;
	/// <summary>
	/// Pending scene changes, set when a fade to black begins and consumed by Update once the fade
	/// is over.
	/// </summary>
	bool backAction = false;
	bool tutorialAction = false;
	bool calibrateAction = false;
	/// <summary>
	/// Which button is held down, or "none". The ClickDown handlers only claim it when it is
	/// "none", so entering a second button while one is pressed changes nothing.
	/// </summary>
	string buttonTouched = "none";
	
	void Awake() {
	
	}
	
	void Start () {
		
		// With multitouch off, only one touch drives the buttons at a time.
		Input.multiTouchEnabled = false;
		
		// Start fully black, then fade to transparent over 0.3 seconds to reveal the menu.
		Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,1));
		Camera.main.GetComponent<FadeCamera>().StartFade(new Color(0,0,0,0), 0.3f);
		
		back.Click += BackClick;
		tutorial.Click += TutorialClick;
		invertAxis.Click += InvertAxisClick;
		cameraMotion.Click += CameraMotionClick;
		sound.Click += SoundClick;
		shadows.Click += ShadowsClick;
		calibrate.Click += CalibrateClick;
		
		back.ClickDown += BackClickDown;
		tutorial.ClickDown += TutorialClickDown;
		invertAxis.ClickDown += InvertAxisClickDown;
		cameraMotion.ClickDown += CameraMotionClickDown;
		sound.ClickDown += SoundClickDown;
		shadows.ClickDown += ShadowsClickDown;
		calibrate.ClickDown += CalibrateClickDown;
		
		back.ClickExit += BackClickExit;
		tutorial.ClickExit += TutorialClickExit;
		invertAxis.ClickExit += InvertAxisClickExit;
		cameraMotion.ClickExit += CameraMotionClickExit;
		sound.ClickExit += SoundClickExit;
		shadows.ClickExit += ShadowsClickExit;
		calibrate.ClickExit += CalibrateClickExit;
		
		// Entering a button with the pointer already down counts as pressing it, so sliding back
		// onto a button re-arms it after ClickExit released it.
		back.ClickEnter += BackClickDown;
		tutorial.ClickEnter += TutorialClickDown;
		invertAxis.ClickEnter += InvertAxisClickDown;
		cameraMotion.ClickEnter += CameraMotionClickDown;
		sound.ClickEnter += SoundClickDown;
		shadows.ClickEnter += ShadowsClickDown;
		calibrate.ClickEnter += CalibrateClickDown;
		
		// Places the sensitivity knob along x only: sensitivity 0 gives 0*2.6 - 1.3 = -1.3, 0.5
		// gives 0, and 1 gives 1.3.
		Vector3 posBtnBall = btnBall.transform.localPosition;
		posBtnBall.x = (UserSettings.getSensitivity()*2.6f) - 1.3f;
		btnBall.transform.localPosition = posBtnBall;
		
	}

	void Update () {
		
		// The icons follow the actual listener volume every frame, so they stay correct whichever
		// code changes it.
		if(AudioListener.volume != 0) {
			soundOn.renderer.enabled = true;
			soundOff.renderer.enabled = false;
		} 
		else {
			soundOn.renderer.enabled = false;
			soundOff.renderer.enabled = true;
		}
		
		//Botón de retorno de android
		if(Input.GetKeyDown(KeyCode.Escape)) {
			
			// Escape saves the same settings as the Back button before fading out, and a
			// sensitivity of 0 is stored as 0.05 instead.
			PlayerPrefs.SetInt("InvertAxis", UserSettings.getSwapXYAxis());
			PlayerPrefs.SetInt("CameraMotion", UserSettings.getStateCameraMovement());
			if(UserSettings.getSensitivity() == 0) {
				PlayerPrefs.SetFloat("Sensitivity", 0.05f);
			}
			else {
				PlayerPrefs.SetFloat("Sensitivity", UserSettings.getSensitivity());
			}
			PlayerPrefs.SetInt("Shadows", UserSettings.getShadowsState());
			backAction = true;
	
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade(new Color(0,0,0,1), 0.3f);
			
			
			
        }
		
		// Each indicator is shown when its setting is 1 and hidden otherwise. Because this is
		// recomputed every frame, a toggle made in a click handler appears on the next Update.
		if(UserSettings.getSwapXYAxis() == 1) {
			ballAxis.renderer.enabled = true;
		}
		else {
			ballAxis.renderer.enabled = false;
		}
		
		if(UserSettings.getStateCameraMovement() == 1) {
			ballCamera.renderer.enabled = true;
		}
		else {
			ballCamera.renderer.enabled = false;
		}
		
		if(UserSettings.getShadowsState() == 1) {
			ballShadows.renderer.enabled = true;
		}
		else {
			ballShadows.renderer.enabled = false;
		}
		
		// Scene loads wait until FadeCamera reports that the fade to black has ended. Each flag is
		// cleared before loading, so the load is requested only once.
		if(!Camera.main.GetComponent<FadeCamera>().isFading()) {
		
			if(backAction) {
				backAction = false;
				Application.LoadLevel("Main");
			}
			
			if(tutorialAction) {
				tutorialAction = false;
				Application.LoadLevel("Tutorial");
			}
			
			if(calibrateAction) {
				calibrateAction = false;
				Application.LoadLevel("Calibration");
			}
		}
	}
	
	/// <summary>
	/// Acts only if the press started on Back, so a release whose press began on another button
	/// does nothing.
	/// </summary>
	void BackClick(Button button, Vector3 pointer) {
		
		if(buttonTouched == "back") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			// Persists the four settings under the keys InvertAxis, CameraMotion, Sensitivity and
			// Shadows before leaving for the Main scene.
			PlayerPrefs.SetInt("InvertAxis", UserSettings.getSwapXYAxis());
			PlayerPrefs.SetInt("CameraMotion", UserSettings.getStateCameraMovement());
			if(UserSettings.getSensitivity() == 0) {
				PlayerPrefs.SetFloat("Sensitivity", 0.05f);
			}
			else {
				PlayerPrefs.SetFloat("Sensitivity", UserSettings.getSensitivity());
			}
			PlayerPrefs.SetInt("Shadows", UserSettings.getShadowsState());
			buttonTouched = "none";
			backAction = true;
			
			// Resets the overlay to transparent, then fades to opaque black over 0.3 seconds.
			// Update loads Main when that fade ends.
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade(new Color(0,0,0,1), 0.3f);
		}
		
	}
	
	/// <summary>
	/// Follows the same pattern as BackClick but leads to the Tutorial scene and saves nothing.
	/// </summary>
	void TutorialClick(Button button, Vector3 pointer) {
		if(buttonTouched == "tutorial") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
			tutorialAction = true;
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade(new Color(0,0,0,1), 0.3f);
		}
	}
	
	void InvertAxisClick(Button button, Vector3 pointer) {
		
		
		
		if(buttonTouched == "invert") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			// Flips the value between 1 and 0, and any value other than 1 becomes 1.
			if(UserSettings.getSwapXYAxis() == 1) {
				UserSettings.setSwapXYAxis(0);
				
			}
			else {
				UserSettings.setSwapXYAxis(1);
			}
			
			buttonTouched = "none";
		}
	}
	
	void CameraMotionClick(Button button, Vector3 pointer) {
		
		if(buttonTouched == "camera") {
			
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			
			if(UserSettings.getStateCameraMovement() == 1) {
				UserSettings.setStateCameraMovement(0);
				
			}
			else {
				UserSettings.setStateCameraMovement(1);
			}
			
			buttonTouched = "none";
		}
	}
	
	void ShadowsClick(Button button, Vector3 pointer) {
		
		if(buttonTouched == "shadows") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
		
			if(UserSettings.getShadowsState() == 1) {
				UserSettings.setShadowsState(0);
				
			}
			else {
				UserSettings.setShadowsState(1);
			}
			
			buttonTouched = "none";
		}
		
	}
	
	/// <summary>
	/// Muting stores the current volume in UserSettings before setting it to 0, and unmuting
	/// restores that stored volume. Setting the icons here gives immediate feedback, and Update
	/// keeps them matched afterwards.
	/// </summary>
	void SoundClick(Button button, Vector3 pointer) {
		
		if(buttonTouched == "sound") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			if(AudioListener.volume != 0) {
				soundOn.renderer.enabled = false;
				soundOff.renderer.enabled = true;
				UserSettings.setStateSound(AudioListener.volume);
				AudioListener.volume = 0.0f;
			}
			else {
				soundOn.renderer.enabled = true;
				soundOff.renderer.enabled = false;
				AudioListener.volume = UserSettings.getStateSound();
			}
			
			buttonTouched = "none";
		}
		
	}
	
	/// <summary>
	/// Leads to the Calibration scene through the same fade-then-load path.
	/// </summary>
	void CalibrateClick(Button button, Vector3 pointer) {
		
		if(buttonTouched == "calibrate") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
			calibrateAction = true;
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade(new Color(0,0,0,1), 0.3f);
		}
	}
	
	/// <summary>
	/// Saves the button's color so an exit or click can restore it, then darkens each RGB channel
	/// by 0.2 while leaving alpha alone. For example, white (1,1,1) becomes (0.8,0.8,0.8).
	/// </summary>
	void BackClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "back";
		}
	}
	
	/// <summary>
	/// Works like BackClickDown but records "tutorial", which must match the tag that TutorialClick
	/// and TutorialClickExit compare against.
	/// </summary>
	void TutorialClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "tutorial";
		}
	}
	
	void InvertAxisClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "invert";
		}
	}
	
	void CameraMotionClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "camera";
		}
	}
	
	void ShadowsClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "shadows";
		}
	}
	
	void SoundClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "sound";
		}
	}
	
	void CalibrateClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "calibrate";
		}
	}
	
	/// <summary>
	/// Releases the press only if this button holds it, restoring the saved color. A click that
	/// arrives later then fails its buttonTouched check and does nothing.
	/// </summary>
	void BackClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "back") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
	void TutorialClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "tutorial") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
	void InvertAxisClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "invert") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
	void CameraMotionClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "camera") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
	void ShadowsClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "shadows") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
	void SoundClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "sound") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
	/// <summary>
	/// Like the other exit handlers, this frees buttonTouched when the pointer leaves Calibrate, so
	/// another button can claim the next press.
	/// </summary>
	void CalibrateClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "calibrate") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
}
