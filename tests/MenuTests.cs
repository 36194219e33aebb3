/*
 * Covers the menu screens, the fade and the Button: each builder creates the main camera first,
 * since Touch maps world positions to pixels through Camera.main, then places buttons and state
 * sprites and fills the screen's private fields through Host.Set. Screens that leave through a
 * fade are checked with NextScene, which steps until the level name changes, while the main menu's
 * taps change it at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void FadeMovesLinearlyToItsTarget()
	{
		// A fade of 0.5 s leaves the texture's alpha about 0.5 after 15 frames and still fading;
		// 16 more reach 1 and stop; a fade time of 0 sets the colour in one frame.
		FadeCamera fade = MainCamera();
		Host.Step();
		fade.StartFade(new Color(0, 0, 0, 1), 0.5f);
		Host.Step(15);
		Texture2D texture = Field<Texture2D>(fade, "m_FadeTexture");
		Assert.Equal(0.5f, texture.GetPixel(0, 0).a, 2);
		Assert.True(fade.isFading());
		Host.Step(16);
		Assert.Equal(1f, texture.GetPixel(0, 0).a);
		Assert.False(fade.isFading());
		fade.StartFade(new Color(0, 0, 0, 0), 0);
		Host.Step();
		Assert.Equal(0f, texture.GetPixel(0, 0).a);
		Assert.False(fade.isFading());
	}
}

public class MenuScreenTests : SceneTest
{
	static void MainScene()
	{
		MainCamera();
		MenuMain menu = Add<MenuMain>("MenuMain");
		Host.Set(menu, "m_play", MakeButton("Play", -2, 0));
		Host.Set(menu, "m_settings", MakeButton("Settings", 2, 0));
	}

	[Fact]
	public void MainMenuPlaysOpensSettingsAndQuits()
	{
		// Registered under Main so each LoadLevel("Main") rebuilds the screen before the next tap.
		Host.RegisterScene("Main", MainScene);
		Application.LoadLevel("Main");
		Host.Step(2);
		Tap(GameObject.Find("Play").transform);
		Assert.Equal("MenuDifficulty", Application.loadedLevelName);
		Application.LoadLevel("Main");
		Host.Step(2);
		Tap(GameObject.Find("Settings").transform);
		Assert.Equal("MenuSettings", Application.loadedLevelName);
		Application.LoadLevel("Main");
		Host.Step(2);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(Host.quitRequested);
	}

	internal static MenuSettings Settings()
	{
		MainCamera();
		MenuSettings s = Add<MenuSettings>("MenuSettings");
		string[] buttons = { "back", "calibrate", "tutorial", "invertAxis", "cameraMotion", "shadows", "sound" };
		for (int i = 0; i < buttons.Length; i++)
			Host.Set(s, buttons[i], MakeButton(buttons[i], -6 + 2 * i, 0));
		foreach (string shown in new[] { "ballCamera", "ballAxis", "ballShadows", "soundOn", "soundOff", "btnBall" })
			Host.Set(s, shown, Sprite(shown));
		return s;
	}

	[Fact]
	public void SettingsFlipSaveAndLeave()
	{
		UserSettings.setSwapXYAxis(0);
		UserSettings.setStateCameraMovement(1);
		UserSettings.setShadowsState(0);
		// Sensitivity 0 places btnBall at x = -1.3 and leaving saves it as 0.05; the three taps
		// flip axis, camera motion and shadows, and their ball sprites follow.
		PlayerPrefs.SetFloat("Sensitivity", 0);
		Settings();
		Host.Step();
		Assert.Equal(-1.3f, GameObject.Find("btnBall").transform.localPosition.x, 4);
		Tap(GameObject.Find("invertAxis").transform);
		Tap(GameObject.Find("cameraMotion").transform);
		Tap(GameObject.Find("shadows").transform);
		Host.Step();
		Assert.Equal(new[] { 1, 0, 1 }, new[] { UserSettings.getSwapXYAxis(), UserSettings.getStateCameraMovement(), UserSettings.getShadowsState() });
		Assert.Equal(new[] { true, false, true }, new[] { "ballAxis", "ballCamera", "ballShadows" }.Select(n => GameObject.Find(n).renderer.enabled));
		Tap(GameObject.Find("back").transform);
		// Back writes the toggles to PlayerPrefs at once, before the fade to Main has ended.
		Assert.Equal(new[] { 1, 0, 1 }, new[] { "InvertAxis", "CameraMotion", "Shadows" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		Assert.Equal(0.05f, PlayerPrefs.GetFloat("Sensitivity"));
		Assert.Equal("Main", NextScene());
		foreach (var (button, scene) in new[] { ("tutorial", "Tutorial"), ("calibrate", "Calibration") })
		{
			Settings();
			Host.Step();
			Tap(GameObject.Find(button).transform);
			Assert.Equal(scene, NextScene());
		}
	}

	internal static CalibrateBall Calibration()
	{
		MainCamera();
		MenuCalibrate menu = Add<MenuCalibrate>("MenuCalibrate");
		Host.Set(menu, "m_back", MakeButton("back", -4, 0));
		Host.Set(menu, "m_calibrate", MakeButton("calibrate", 0, 0));
		Host.Set(menu, "m_sound", MakeButton("sound", 4, 0));
		Host.Set(menu, "soundOn", Sprite("soundOn"));
		Host.Set(menu, "soundOff", Sprite("soundOff"));
		CalibrateBall point = Add<CalibrateBall>("point", 0, 3);
		Host.Set(menu, "m_point", point.gameObject);
		return point;
	}

	[Fact]
	public void CalibrateStoresTheTiltAsTheOrigin()
	{
		UserSettings.setcalibrationPoint(Vector2.zero);
		UserSettings.setSwapXYAxis(0);
		CalibrateBall point = Calibration();
		// With no calibration a tilt of (0.3, -0.4) puts the point at (-0.3, 0.4); the calibrate
		// tap stores that tilt as the origin, so the point goes to 0 and a BallController then
		// gets no push from the same tilt.
		Input.acceleration = new Vector3(0.3f, -0.4f, 0);
		Host.Step();
		Assert.Equal(-0.3f, point.transform.localPosition.x, 4);
		Assert.Equal(0.4f, point.transform.localPosition.y, 4);
		Tap(GameObject.Find("calibrate").transform);
		Host.Step();
		Assert.Equal(0, point.transform.localPosition.magnitude, 4);
		Rigidbody ball = Add<Rigidbody>("Ball");
		Add<BallController>(ball, "force", 10f);
		Host.Step();
		Assert.Equal(0, ball.velocity.magnitude, 4);
		Tap(GameObject.Find("back").transform);
		Assert.Equal("MenuSettings", NextScene());
	}

	static T Child<T>(Component parent, string name) where T : Component
	{
		T c = Add<T>(name);
		c.transform.parent = parent.transform;
		return c;
	}

	internal static Drag Levels()
	{
		MainCamera();
		MenuLevels menu = Add<MenuLevels>("MenuLevels");
		Drag list = Add<Drag>("List");
		// limitUp -1 and limitDown 1 bound the list's y; each level button carries its level name,
		// d1l1 or d1l2, and hidden children for the score display.
		Host.Set(list, "limitUp", -1f);
		Host.Set(list, "limitDown", 1f);
		Button[] levels = new Button[2];
		for (int j = 0; j < 2; j++)
		{
			levels[j] = MakeButton("level" + (j + 1), -2 + 4 * j, 0);
			levels[j].transform.parent = list.transform;
			Add<ButtonInfo>(levels[j], "assignatedLevel", "d1l" + (j + 1));
			Child<SpriteRenderer>(levels[j], "txt-noscore" + (j + 1)).enabled = false;
			Child<SpriteRenderer>(levels[j], "bt-bola" + (j + 1)).enabled = false;
			Add<TextMesh>(Child<MeshRenderer>(levels[j], "BestScore" + (j + 1))).GetComponent<MeshRenderer>().enabled = false;
		}
		Host.Set(menu, "drag", list);
		Host.Set(menu, "m_levels", levels);
		Host.Set(menu, "back", MakeButton("back", -4, -4));
		Host.Set(menu, "sound", MakeButton("sound", 4, -4));
		Host.Set(menu, "soundOn", Sprite("soundOn"));
		Host.Set(menu, "soundOff", Sprite("soundOff"));
		return list;
	}

	[Fact]
	public void LevelListShowsBestTimesAndLoadsALevel()
	{
		// 83.456 s shows as 1:23.45, minutes then seconds cut, not rounded, to two places, and
		// 9.05 s below shows as 0:9.05 with no leading zero; level 1 then shows its score and ball
		// and hides the no-score text, level 2 the other way round.
		PlayerPrefs.SetFloat("d1l1BestTime", 83.456f);
		Levels();
		Host.Step();
		Assert.Equal("1:23.45", GameObject.Find("BestScore1").GetComponent<TextMesh>().text);
		Assert.True(GameObject.Find("BestScore1").renderer.enabled && GameObject.Find("bt-bola1").renderer.enabled);
		Assert.False(GameObject.Find("txt-noscore1").renderer.enabled);
		Assert.True(GameObject.Find("txt-noscore2").renderer.enabled);
		Assert.False(GameObject.Find("bt-bola2").renderer.enabled || GameObject.Find("BestScore2").renderer.enabled);
		Host.Step(10);
		Tap(GameObject.Find("level1").transform);
		Assert.Equal("d1l1", NextScene());
		PlayerPrefs.SetFloat("d1l1BestTime", 9.05f);
		Levels();
		Host.Step(10);
		Assert.Equal("0:9.05", GameObject.Find("BestScore1").GetComponent<TextMesh>().text);
		Tap(GameObject.Find("back").transform);
		Assert.Equal("Main", NextScene());
		Levels();
		Host.Step(10);
		Host.PressKey(KeyCode.Escape);
		Assert.Equal("Main", NextScene());
	}

	internal static Pause PauseMenu(int difficulty, int level)
	{
		MainCamera();
		Add<BxAds>("BxAds");
		Add<LevelData>(new GameObject("Game").transform, "Difficulty", difficulty, "Level", level);
		Add<MeshRenderer>("ShadowPreGame").enabled = false;
		Pause pause = Add<Pause>("Pause");
		string[] buttons = { "play", "menu", "restart", "sound" };
		for (int i = 0; i < buttons.Length; i++)
			Host.Set(pause, buttons[i], MakeButton(buttons[i], -3 + 2 * i, 0));
		Host.Set(pause, "soundOn", Sprite("soundOn"));
		Host.Set(pause, "soundOff", Sprite("soundOff"));
		return pause;
	}

	[Fact]
	public void SoundToggleKeepsAndRestoresTheVolume()
	{
		// Each screen is rebuilt after Host.Reset; muting stores the 0.7 volume in UserSettings
		// and sets 0, and the second tap brings 0.7 back, with soundOn and soundOff swapping.
		System.Action[] screens = { () => Settings(), () => Calibration(), () => Levels(), () => PauseMenu(1, 1) };
		foreach (System.Action screen in screens)
		{
			Host.Reset();
			screen();
			Host.Step();
			AudioListener.volume = 0.7f;
			Tap(GameObject.Find("sound").transform);
			Host.Step();
			Assert.Equal(0, AudioListener.volume);
			Assert.Equal(0.7f, UserSettings.getStateSound());
			Assert.True(GameObject.Find("soundOff").renderer.enabled && !GameObject.Find("soundOn").renderer.enabled);
			Tap(GameObject.Find("sound").transform);
			Host.Step();
			Assert.Equal(0.7f, AudioListener.volume);
			Assert.True(GameObject.Find("soundOn").renderer.enabled && !GameObject.Find("soundOff").renderer.enabled);
		}
	}

	[Fact]
	public void PauseSlowsTimeAndResumesOrLeaves()
	{
		PauseMenu(2, 5);
		// The pause screen sets timeScale to 0.0001 and a ball at speed 1 does not move in 10
		// frames; play restores 1, hides ShadowPreGame and removes the Pause object, and the ball
		// moves on the next frame.
		Host.Step();
		Assert.Equal(0.0001f, Time.timeScale);
		Rigidbody ball = Add<Rigidbody>("Ball");
		ball.velocity = new Vector3(1, 0, 0);
		Host.Step(10);
		Assert.Equal(0, ball.transform.position.x);
		Assert.True(GameObject.Find("ShadowPreGame").renderer.enabled);
		Tap(GameObject.Find("play").transform);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameObject.Find("ShadowPreGame").renderer.enabled);
		Assert.Null(GameObject.Find("Pause"));
		Host.Step();
		Assert.True(ball.transform.position.x > 0);
		string[] menus = { "MenuLevelEasy", "MenuLevelMedium", "MenuLevelDifficult" };
		// Menu leads to the list for Difficulty 1, 2 or 3; restart reloads the level named d,
		// difficulty, l, level, here d2l5.
		for (int difficulty = 1; difficulty <= 3; difficulty++)
		{
			Host.Reset();
			PauseMenu(difficulty, 5);
			Host.Step();
			Tap(GameObject.Find("menu").transform);
			Assert.Equal(menus[difficulty - 1], NextScene());
		}
		PauseMenu(2, 5);
		Host.Step();
		Tap(GameObject.Find("restart").transform);
		Assert.Equal("d2l5", NextScene());
	}

	static void Mouse(bool held, float y)
	{
		Host.SetMouse(held, new Vector3(400, y, 0));
		Host.Step();
	}

	[Fact]
	public void ListDragsPastTenPixelsWithInertiaWithinItsLimits()
	{
		Drag list = Levels();
		Host.Step(10);
		// A move of 5 pixels is not yet a drag; at 24 it is, and the list follows by 24 * 10 / 480
		// = 0.5, the camera's size 5 spread over a 480-pixel height, counted from the press point.
		Mouse(true, 240);
		Mouse(true, 245);
		Assert.False(list.isDragging());
		Assert.Equal(0, list.transform.position.y);
		Mouse(true, 264);
		Assert.True(list.isDragging());
		Assert.Equal(0.5f, list.transform.position.y, 3);
		// While dragging, a tap on a level loads nothing.
		Tap(GameObject.Find("level1").transform);
		Host.Step(30);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		// Released, the list carries on past 1.2 and then settles at limitDown 1.
		Mouse(true, 288);
		Mouse(false, 288);
		Host.Step();
		Assert.True(list.transform.position.y > 1.2f);
		Host.Step(300);
		Assert.Equal(1, list.transform.position.y, 1);
		// A held drag of 240 pixels leaves the list at 3, beyond limitDown.
		Mouse(true, 240);
		Mouse(true, 480);
		Assert.Equal(3, list.transform.position.y, 3);
	}

	[Fact]
	public void ButtonIsOwnedByOneFingerAndClicksOnlyOverIt()
	{
		MainCamera();
		Button button = MakeButton("button", 0, 0);
		Host.Step();
		System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
		button.ClickDown += (b, p) => seen.Add("down");
		button.Click += (b, p) => seen.Add("click");
		button.ClickMove += (b, p) => seen.Add("move");
		button.ClickExit += (b, p) => seen.Add("exit");
		button.ClickEnter += (b, p) => seen.Add("enter");
		Vector3 on = Vector3.zero, off = new Vector3(3, 0, 0);
		// Finger 0 presses, slides off and back and holds, giving down, exit, enter and moves;
		// finger 1 tapping meanwhile brings no click or sound, the click and its sound come only
		// when finger 0 ends over the button, and a later press ended off it gives down without
		// click.
		Touch(on, TouchPhase.Began);
		Touch(off, TouchPhase.Moved);
		Touch(on, TouchPhase.Moved);
		Touch(on, TouchPhase.Stationary);
		Touch(on, TouchPhase.Began, 1);
		Touch(on, TouchPhase.Ended, 1);
		Assert.False(button.audio.isPlaying);
		Touch(on, TouchPhase.Ended);
		Assert.True(button.audio.isPlaying);
		Touch(on, TouchPhase.Began);
		Touch(off, TouchPhase.Ended);
		Assert.Equal(new[] { "down", "exit", "enter", "move", "move", "click", "down" }, seen);
	}
}
