/*
 * Runs the level-select screen. Start fades in and wires the back and sound buttons with the same
 * one-press-at-a-time claim held in buttonTouched. For each level button it subscribes the level
 * handlers and, from the best time stored in PlayerPrefs under the button's assignatedLevel plus
 * "BestTime", shows either a no-score sprite or a ball sprite with the formatted time. Clicking a
 * level when drag reports no drag records selectedLevel and fades to black. Update then loads that
 * scene, or "Main" after back, once the fade ends.
 */
using UnityEngine;
using System;

public class MenuLevels : MonoBehaviour
{
	#region Editor settings

	/// <summary>
	/// Checked on level click and move, so swiping across the level buttons doesn't select a level.
	/// </summary>
	[SerializeField] private Drag drag;
	/// <summary>
	/// Index j pairs with children named with suffix j+1; m_levels[0] looks for "txt-noscore1",
	/// "bt-bola1" and "BestScore1".
	/// </summary>
	[SerializeField] private Button[] m_levels;
	[SerializeField] private TextMesh bestScore;

	[SerializeField] private Button back;
	[SerializeField] private Button sound;
	[SerializeField] private GameObject soundOn;
	[SerializeField] private GameObject soundOff;

	#endregion

	#region Private members

	private Color colorButton;
	private bool backAction;

	/// <summary>
	/// Guards only the back and sound buttons; the level handlers neither read nor set it.
	/// </summary>
	private string buttonTouched = "none";
	/// <summary>
	/// Scene name waiting for the fade to end; empty means no level is pending.
	/// </summary>
	private string selectedLevel = string.Empty;

	#endregion

	#region Monobehaviour overrides
	void Awake ()
	{
	}

	private void Start()
	{
		Input.multiTouchEnabled = false;
		Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,1));
		Camera.main.GetComponent<FadeCamera>().StartFade( new Color(0,0,0,0), 0.15f );
		sound.Click += SoundClick;
		back.Click += BackClick;

		sound.ClickDown += SoundClickDown;
		back.ClickDown += BackClickDown;

		sound.ClickExit += SoundClickExit;
		back.ClickExit += BackClickExit;

		sound.ClickEnter += SoundClickDown;
		back.ClickEnter += BackClickDown;

		for (int j = 0; j < m_levels.Length;j ++){
			m_levels[j].ClickDown += LevelClickDown;
			m_levels[j].Click += LevelClick;
			m_levels[j].ClickMove += LevelClickMove;
			m_levels[j].ClickExit += LevelClickExit;

			// Visits every direct child and enables only those whose name and renderer type match;
			// the PlayerPrefs lookup is repeated for each child.
			foreach (Transform tr in m_levels[j].transform) {
				// PlayerPrefs.GetFloat returns 0 for a missing key, so a never-played level, and
				// one stored as exactly 0, gets the no-score sprite.
				if(PlayerPrefs.GetFloat(m_levels[j].gameObject.GetComponent<ButtonInfo>().assignatedLevel + "BestTime").ToString() == "0"){
					if(tr.GetComponent<SpriteRenderer>() && tr.gameObject.name == "txt-noscore"+(j+1)){
						tr.GetComponent<SpriteRenderer>().enabled = true;
					}
				}else{
					if(tr.GetComponent<SpriteRenderer>() && tr.gameObject.name == "bt-bola"+(j+1)){
						tr.GetComponent<SpriteRenderer>().enabled = true;
					}
					if(tr.GetComponent<MeshRenderer>() && tr.gameObject.name == "BestScore"+(j+1)){
						// The stored best time is in seconds; 83.456 becomes 1 minute, 23 seconds
						// and 456 milliseconds.
						TimeSpan ts = TimeSpan.FromSeconds(PlayerPrefs.GetFloat(m_levels[j].gameObject.GetComponent<ButtonInfo>().assignatedLevel + "BestTime"));
						tr.GetComponent<MeshRenderer>().enabled = true;
						
						// Shows minutes:seconds.hundredths by keeping the first two millisecond
						// digits, e.g. 83.456 s gives "1:23.45"; below 100 ms they are padded to
						// three digits first, so 9.05 s reads "0:9.05".
						if(ts.Milliseconds.ToString().Length >= 3){
							tr.GetComponent<TextMesh>().text = ts.Minutes.ToString() + ":" + ts.Seconds.ToString() + "." + ts.Milliseconds.ToString().Substring(0,2);
						}else{
							tr.GetComponent<TextMesh>().text = ts.Minutes.ToString() + ":" + ts.Seconds.ToString() + "." + ts.Milliseconds.ToString("000").Substring(0,2);
						}
					}
				}
			}
		}
	}

	private void Update()
	{
		// Unlike the calibrate screen, Escape is ignored while a fade is running, so it cannot
		// restart a fade already under way.
		if(Input.GetKeyDown(KeyCode.Escape) && !Camera.main.GetComponent<FadeCamera>().isFading())
		{
			backAction = true;
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade( new Color(0,0,0,1), 0.3f );
		}
		if(AudioListener.volume != 0)
		{
			soundOn.renderer.enabled = true;
			soundOff.renderer.enabled = false;
		}
		else
		{
			soundOn.renderer.enabled = false;
			soundOff.renderer.enabled = true;
		}
		// Both scene changes wait for the fade to finish; the pending level is checked before
		// backAction.
		if(!Camera.main.GetComponent<FadeCamera>().isFading())
		{	
			if(selectedLevel != string.Empty){
				// The name is copied and the field cleared before loading, so the load is
				// requested only once.
				string newlevel = selectedLevel;
				selectedLevel = string.Empty;
				Application.LoadLevel(newlevel);
			}
			if(backAction)
			{
				backAction = false;
				Application.LoadLevel("Main");
			
			}
		}
	}

	#endregion

	#region Events

	private void LevelClick( Button button, Vector3 pointer )
	{
		// The saved colour is restored on every level click, whether or not a drag is under way.
		button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
		// While dragging, the click only undoes the highlight and selects nothing.
		if(drag.isDragging())
		{
		}
		else
		{
			selectedLevel = button.gameObject.GetComponent<ButtonInfo>().assignatedLevel;
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade( new Color(0,0,0,1), 0.3f );
		}
	}
	private void SoundClick( Button button, Vector3 pointer )
	{
		if(buttonTouched == "sound"){
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			if(AudioListener.volume != 0){
				soundOn.renderer.enabled = false;
				soundOff.renderer.enabled = true;
				UserSettings.setStateSound(AudioListener.volume);
				AudioListener.volume = 0;
			}else{
				soundOn.renderer.enabled = true;
				soundOff.renderer.enabled = false;
				AudioListener.volume = UserSettings.getStateSound();
			}
			buttonTouched = "none";
		}
	}
	private void BackClick( Button button, Vector3 pointer )
	{
		if(buttonTouched == "back"){
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
			backAction = true;
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade( new Color(0,0,0,1), 0.3f );
		}
	}

	/// <summary>
	/// No buttonTouched check here; each level press overwrites colorButton, the same slot the back
	/// and sound buttons use.
	/// </summary>
	private void LevelClickDown( Button button, Vector3 pointer )
	{
		colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
		Color colorDown = colorButton;
		colorDown.r = colorDown.r - 0.20f;
		colorDown.g = colorDown.g - 0.20f;
		colorDown.b = colorDown.b - 0.20f;
		button.gameObject.GetComponent<SpriteRenderer>().color = colorDown;
}
	private void SoundClickDown( Button button, Vector3 pointer )
	{
		if(buttonTouched == "none"){
		colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
		Color colorDown = colorButton;
		colorDown.r = colorDown.r - 0.20f;
		colorDown.g = colorDown.g - 0.20f;
		colorDown.b = colorDown.b - 0.20f;
		button.gameObject.GetComponent<SpriteRenderer>().color = colorDown;
			buttonTouched = "sound";
		}
	}
	private void BackClickDown( Button button, Vector3 pointer )
	{
		if(buttonTouched == "none"){
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			Color colorDown = colorButton;
			colorDown.r = colorDown.r - 0.20f;
			colorDown.g = colorDown.g - 0.20f;
			colorDown.b = colorDown.b - 0.20f;
			button.gameObject.GetComponent<SpriteRenderer>().color = colorDown;
			buttonTouched = "back";
		}
	}

	/// <summary>
	/// Once a drag begins, the button gets its saved colour back so it stops looking pressed.
	/// </summary>
	private void LevelClickMove( Button button, Vector3 pointer )
	{
		if(drag.isDragging())
		{
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
		}
	}

	private void LevelClickExit( Button button, Vector3 pointer )
	{
		// Restores the colour without checking which button was pressed last, since level buttons
		// make no claim in buttonTouched.
		button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
	}
	private void SoundClickExit( Button button, Vector3 pointer )
	{
		// Releases the claim only if sound holds it, so leaving one button can't reset another's
		// press.
		if(buttonTouched == "sound"){
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";}
	}
	private void BackClickExit( Button button, Vector3 pointer )
	{
		if(buttonTouched == "back"){
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
	#endregion
}
