/*
 * Runs a settings screen with back, calibrate and sound buttons. Start fades in from black and
 * subscribes handlers to each button's events. The buttonTouched string lets one button be pressed
 * at a time: a down or enter handler darkens a button and claims it, an exit handler restores it
 * and releases it, and a click acts only if that same button still holds the claim. Back or Escape
 * sets backAction and fades to black, and Update loads "MenuSettings" once the fade has finished.
 */
using UnityEngine;

public class MenuCalibrate : MonoBehaviour
{
	/// <summary>
	/// Assigned in the inspector; Start subscribes to their events at once, so a missing reference
	/// throws there.
	/// </summary>
	[SerializeField] private Button m_back;
	[SerializeField] private Button m_calibrate;
	[SerializeField] private Button m_sound;

	[SerializeField] private GameObject soundOn;
	[SerializeField] private GameObject soundOff;
	[SerializeField] private GameObject m_point;

	/// <summary>
	/// Colour of the pressed button before darkening; one slot is enough because buttonTouched lets
	/// only one button be pressed at a time.
	/// </summary>
	private Color colorButton;

	/// <summary>
	/// Holds "none", "back", "calibrate" or "sound"; down handlers claim it only from "none", while
	/// exit and click handlers release it only when it names their own button.
	/// </summary>
	private string buttonTouched = "none";

	/// <summary>
	/// Set when leaving is requested; Update loads the next scene only after the fade to black
	/// ends.
	/// </summary>
	private bool backAction;

	#region Monobehaviour overrides
	private void Start()
	{
		Input.multiTouchEnabled = false;
		// The overlay starts fully opaque black and fades to transparent over 0.15, so the screen
		// fades in.
		Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,1));
		Camera.main.GetComponent<FadeCamera>().StartFade( new Color(0,0,0,0), 0.15f );

		m_back.Click += BackClick;
		m_calibrate.Click += CalibrateClick;
		m_sound.Click += SoundClick;

		m_back.ClickDown += BackClickDown;
		m_calibrate.ClickDown += CalibrateClickDown;
		m_sound.ClickDown += SoundClickDown;

		// Enter reuses the down handlers, so sliding back onto a button darkens and claims it
		// again, provided no other button holds the press.
		m_back.ClickEnter += BackClickDown;
		m_calibrate.ClickEnter += CalibrateClickDown;
		m_sound.ClickEnter += SoundClickDown;

		m_back.ClickExit += BackClickExit;
		m_calibrate.ClickExit += CalibrateClickExit;
		m_sound.ClickExit += SoundClickExit;
	}

	// Update is called once per frame
	private void Update ()
	{
		// Escape ignores buttonTouched and any running fade; each press restarts the 0.3 fade to
		// black.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			backAction = true;
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(0,0,0,0));
			Camera.main.GetComponent<FadeCamera>().StartFade( new Color(0,0,0,1), 0.3f );
		}
		// The icons are refreshed every frame from AudioListener.volume, so a volume change made
		// anywhere is shown here.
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
		// backAction is cleared before loading, so the scene load is requested only once.
		if(!Camera.main.GetComponent<FadeCamera>().isFading() && backAction)
		{
			backAction = false;
			Application.LoadLevel("MenuSettings");
		}
	}
	#endregion	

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

	private void CalibrateClick( Button button, Vector3 pointer )
	{
		if(buttonTouched == "calibrate"){
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
			// The calibration point comes from the CalibrateBall on m_point and is handed to
			// UserSettings to keep.
			UserSettings.setcalibrationPoint(m_point.GetComponent<CalibrateBall>().positionToCalibrate());
		}
	}

	private void SoundClick( Button button, Vector3 pointer )
	{
		if(buttonTouched == "sound"){
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			// Muting saves the current volume through UserSettings before zeroing it; unmuting
			// sets whatever getStateSound returns. For example, 0.8 is saved and the volume
			// becomes 0, and the next press sets it back to the saved value.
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

	private void BackClickDown( Button button, Vector3 pointer )
	{
		if(buttonTouched == "none"){
			// Dims the button by 0.2 on each of red, green and blue, leaving alpha alone; white
			// (1,1,1) becomes (0.8,0.8,0.8).
			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			Color colorDown = colorButton;
			colorDown.r = colorDown.r - 0.20f;
			colorDown.g = colorDown.g - 0.20f;
			colorDown.b = colorDown.b - 0.20f;
			button.gameObject.GetComponent<SpriteRenderer>().color = colorDown;
			buttonTouched = "back";
		}
	}

	private void CalibrateClickDown( Button button, Vector3 pointer )
	{
		if(buttonTouched == "none"){

			colorButton = button.gameObject.GetComponent<SpriteRenderer>().color;
			Color colorDown = colorButton;
			colorDown.r = colorDown.r - 0.20f;
			colorDown.g = colorDown.g - 0.20f;
			colorDown.b = colorDown.b - 0.20f;
			button.gameObject.GetComponent<SpriteRenderer>().color = colorDown;
			buttonTouched = "calibrate";
		}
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

	private void BackClickExit( Button button, Vector3 pointer )
	{
		if(buttonTouched == "back"){
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}

	private void CalibrateClickExit( Button button, Vector3 pointer )
	{
		if(buttonTouched == "calibrate"){
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}

	private void SoundClickExit( Button button, Vector3 pointer )
	{
		if(buttonTouched == "sound"){
			button.gameObject.GetComponent<SpriteRenderer>().color = colorButton;
			buttonTouched = "none";
		}
	}
}
