/*
 * Runs a pause overlay: on start it notifies BxAds if an instance exists, shows the ShadowPreGame
 * mesh, saves Time.timeScale and slows the game to 0.0001. Its buttons use the same press model as
 * the settings menu, tracked in buttonTouched. Play undoes the pause in place and destroys this
 * object. Menu, Restart and the Escape key restore the time scale, fade to black and set a flag
 * that Update turns into a scene load once the fade ends.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	[SerializeField]
	Button play;
	[SerializeField]
	Button menu;
	[SerializeField]
	Button restart;
	[SerializeField]
	Button sound;
	[SerializeField]
	GameObject soundOn;
	[SerializeField]
	GameObject soundOff;
	/// <summary>
	/// Time scale in effect before pausing, written back by every path that ends the pause.
	/// </summary>
	float actualTimeScale;
	LevelData levelData;
	Color colorButton;
	LevelData leveldata;
	bool backAction = false;
	bool restartAction = false;
	/// <summary>
	/// Name of the pressed button, or "none". A press is only claimed when it is "none", and a
	/// click only acts when it matches.
	/// </summary>
	string buttonTouched = "none";
	
	void Start () {
		
		if(BxAds.GetInstance() != null) {
        	BxAds.GetInstance().ExitGame ();
    	}
		
		Input.multiTouchEnabled = false;
		GameObject.Find("ShadowPreGame").GetComponent<MeshRenderer>().enabled = true;
		leveldata = GameObject.Find("Game").GetComponent<LevelData>();
		play.Click += PlayClick;
		menu.Click += MenuClick;
		sound.Click += SoundClick;
		restart.Click += RestartClick;
		
		play.ClickDown += PlayClickDown;
		menu.ClickDown += MenuClickDown;
		sound.ClickDown += SoundClickDown;
		restart.ClickDown += RestartClickDown;
		
		play.ClickExit += PlayClickExit;
		menu.ClickExit += MenuClickExit;
		sound.ClickExit += SoundClickExit;
		restart.ClickExit += RestartClickExit;
		
		play.ClickEnter += PlayClickDown;
		menu.ClickEnter += MenuClickDown;
		sound.ClickEnter += SoundClickDown;
		restart.ClickEnter += RestartClickDown;
		
		
		levelData = GameObject.Find("Game").GetComponent<LevelData>();
		// This must be read before the time scale is lowered, or the value restored later would be
		// the paused one.
		actualTimeScale = Time.timeScale;
		
			  
		//Ponemos el tiempo de juego a 0.0001 (0 genera error)
		Time.timeScale = 0.0001f;
	}
	
	void Update () {
		
		if(!Camera.main.GetComponent<FadeCamera>().isFading()) {
			
			if(backAction) {
				backAction = false;
				
				// Difficulty 1, 2 and 3 pick the easy, medium and difficult level menus. Any other
				// value loads nothing, and the flag has already been cleared.
				if(levelData.Difficulty == 1) {
					Application.LoadLevel("MenuLevelEasy");
				}
				
				if(levelData.Difficulty == 2) {
					Application.LoadLevel("MenuLevelMedium");
				}
				
				if(levelData.Difficulty == 3) {
					Application.LoadLevel("MenuLevelDifficult");
				}
			}
			
			if(restartAction) {
				restartAction = false;
				
				
				// Reloads the current level by a name built from difficulty and level; for
				// example, difficulty 2 and level 5 give "d2l5".
				Application.LoadLevel("d"+leveldata.Difficulty+"l"+leveldata.Level);
			}
			
			
		}
		
		// Escape acts like Menu but skips the buttonTouched check, so it works whichever button is
		// held.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			
			UserSettings.setPauseState(false);
			Time.timeScale = actualTimeScale;

			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade(new Color(0,0,0,1), 0.3f);
			
			backAction = true;
        }
		
		if(AudioListener.volume != 0) {
			soundOn.renderer.enabled = true;
			soundOff.renderer.enabled = false;
		} 
		else {
			soundOn.renderer.enabled = false;
			soundOff.renderer.enabled = true;
		}
	}

	void PlayClick(Button button, Vector3 pointer) {
		if(buttonTouched == "play") {
			if(BxAds.GetInstance() != null) {
        		BxAds.GetInstance().EnterGame ();
    		}
			// Resumes without a scene change: BxAds is told the game is entered again, the overlay
			// is hidden and the time scale restored, then this component's GameObject is
			// destroyed.
			buttonTouched = "none";
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			UserSettings.setPauseState(false);
			GameObject.Find("ShadowPreGame").GetComponent<MeshRenderer>().enabled = false;
			Time.timeScale = actualTimeScale;
			Destroy(gameObject);
		}
	}
	
	void MenuClick(Button button, Vector3 pointer) {
		if(buttonTouched == "menu") {
			buttonTouched = "none";
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			UserSettings.setPauseState(false);
			// Time.timeScale is global and carries over scene loads, so it is restored here before
			// leaving rather than left at the paused value.
			Time.timeScale = actualTimeScale;
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade(new Color(0,0,0,1), 0.3f);
			
			backAction = true;
			
		}
		
	}
	
	void RestartClick(Button button, Vector3 pointer) {
		if(buttonTouched == "restart") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
			UserSettings.setPauseState(false);
			Time.timeScale = actualTimeScale;
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade(new Color(0,0,0,1), 0.3f);
			restartAction = true;
		}
	}
	
	/// <summary>
	/// Same mute toggle as the settings menu: the volume before muting is kept in UserSettings and
	/// brought back on unmute.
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
	/// Saves the button's color, darkens each RGB channel by 0.2 and claims the press for Play.
	/// </summary>
	void PlayClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "play";
		}
	}
	
	void MenuClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "menu";
		}
	}
	
	void RestartClickDown(Button button, Vector3 pointer) {
		if(buttonTouched == "none") {
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			
			Color newColor = colorButton;
			newColor.r -= 0.2f;
			newColor.g -= 0.2f;
			newColor.b -= 0.2f;
			
			button.gameObject.GetComponent<SpriteRenderer>().color = newColor;
			buttonTouched = "restart";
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
	
	/// <summary>
	/// Restores the saved color and frees the press when the pointer leaves Play, so a later
	/// release does not resume the game.
	/// </summary>
	void PlayClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "play") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
	void MenuClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "menu") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
	void RestartClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "restart") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
	/// <summary>
	/// Frees the press held by Sound when the pointer leaves it, letting another button claim the
	/// next press.
	/// </summary>
	void SoundClickExit(Button button, Vector3 pointer) {
		if(buttonTouched == "sound") {
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	
}
