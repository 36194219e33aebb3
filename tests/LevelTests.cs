/*
 * Checks the level obstacles, the ball controller, the camera rig and the music object by building
 * each with the SceneTest helpers, stepping Host frames and reading velocities, angles and
 * positions. The stub Physics.Step moves a rigidbody by velocity * fixedDeltaTime each frame, and
 * the shadow check bears out 1/60 s: a velocity of 60 moves the ball exactly 1. The timings below
 * fit 30 frames for each 0.5 s.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	static Rigidbody Ball(float x = 0, float z = 0)
	{
		Rigidbody ball = Add<Rigidbody>("Ball", x, 0, z);
		Add<BoxCollider>(ball);
		return ball;
	}

	/// <summary>
	/// Mass defaults to 1 and Physics.Step adds force * fixedDeltaTime / mass to the velocity, so
	/// dividing by 10 * fixedDeltaTime reads one frame's force-mode push as a share of the force of
	/// 10 the test gives the controller.
	/// </summary>
	static Vector3 PushAfterOneFrame(Rigidbody ball)
	{
		ball.velocity = Vector3.zero;
		Host.Step();
		return ball.velocity / (10 * Time.fixedDeltaTime);
	}

	[Fact]
	public void BallIsPushedByTheTiltLessCalibration()
	{
		UserSettings.setPauseState(false);
		UserSettings.setSwapXYAxis(0);
		UserSettings.setcalibrationPoint(new Vector2(0, 0.2f));
		PlayerPrefs.SetFloat("Sensitivity", 2);
		Rigidbody ball = Ball();
		BallController control = Add<BallController>(ball, "force", 10f);
		Input.acceleration = new Vector3(0.1f, -0.5f, 0);
		Vector3 push = PushAfterOneFrame(ball);
		Assert.Equal(0.6f, push.x, 4);
		Assert.Equal(0.2f, push.z, 4);
		UserSettings.setSwapXYAxis(1);
		push = PushAfterOneFrame(ball);
		Assert.Equal(-0.6f, push.x, 4);
		Assert.Equal(-0.2f, push.z, 4);
		Input.acceleration = new Vector3(1, -1, 0);
		Assert.Equal(1, PushAfterOneFrame(ball).magnitude, 4);
		UserSettings.setSwapXYAxis(0);
		Host.Set(control, "simulateAccelerometer", true);
		Host.SetAxis("Horizontal", 0.25f);
		Assert.Equal(0.5f, PushAfterOneFrame(ball).z, 4);
		UserSettings.setPauseState(true);
		Assert.Equal(0, PushAfterOneFrame(ball).magnitude);
		UserSettings.setPauseState(false);
		Host.SetAxis("Horizontal", 0);
		ball.velocity = new Vector3(0, 5, 0);
		Host.Step();
		Assert.Equal(0, ball.velocity.y);
		ball.velocity = new Vector3(0, -7, 0);
		Host.Step();
		Assert.Equal(-3, ball.velocity.y);
	}

	[Fact]
	public void SwingingArmPausesAtEachLimit()
	{
		// At 60 degrees a second a frame turns 1 degree, and the checks fit this timeline: held at
		// 90 for 30 frames, turning 60 frames to 150, held until frame 120, and by frame 155 about
		// 35 degrees back.
		Arm180Script arm = Make<Arm180Script>("Arm", "rotateVelocity", 60f, "pauseTime", 0.5f, "limitLeft", 90f, "limitRight", 150f, "positive", true);
		arm.transform.rotation = Quaternion.Euler(270, 90, 0);
		Host.Step(25);
		Assert.Equal(90, arm.transform.rotation.eulerAngles.y, 3);
		Host.Step(70);
		float atRight = arm.transform.rotation.eulerAngles.y;
		Assert.InRange(atRight, 148, 152);
		Host.Step(20);
		Assert.Equal(atRight, arm.transform.rotation.eulerAngles.y, 3);
		Host.Step(40);
		Assert.InRange(arm.transform.rotation.eulerAngles.y, 100, 140);
	}

	[Fact]
	public void CrossArmSpinsThenHolds()
	{
		// 15 frames give 15 degrees; the turn stops near 30 after 30 frames, holds for the next
		// 30, and is turning again by frame 90.
		CrossArm360Script arm = Make<CrossArm360Script>("Cross", "rotateVelocity", 60f, "clockRotate", true, "rotateTime", 0.5f, "pauseTime", 0.5f);
		Host.Step(15);
		Assert.Equal(15, arm.transform.rotation.eulerAngles.y, 1);
		Host.Step(30);
		float held = arm.transform.rotation.eulerAngles.y;
		Assert.InRange(held, 29.5f, 31.5f);
		Host.Step(10);
		Assert.Equal(held, arm.transform.rotation.eulerAngles.y);
		Host.Step(35);
		Assert.InRange(arm.transform.rotation.eulerAngles.y, held + 10, held + 30);
	}

	[Fact]
	public void DoubleArmSpinsWithoutEnd()
	{
		DoubleArm360ºScript arm = Make<DoubleArm360ºScript>("Double", "rotateVelocity", 90f, "clockRotate", true);
		DoubleArm360ºScript back = Make<DoubleArm360ºScript>("Back", "rotateVelocity", 90f);
		// At 90 degrees a second, 60 frames turn each arm 90 on z, the one without clockRotate to
		// 270, that is -90; 300 more frames add 450, and 540 reads as 180.
		Host.Step(60);
		Assert.Equal(90, arm.transform.rotation.eulerAngles.z, 1);
		Assert.Equal(270, back.transform.rotation.eulerAngles.z, 1);
		Host.Step(300);
		Assert.Equal(180, arm.transform.rotation.eulerAngles.z, 1);
	}

	static int PullsOver(Rigidbody ball, float x, float velocity, int frames)
	{
		// Position and velocity are reset before each frame so every frame starts alike; a frame
		// counts as a pull when the x velocity ends lower, toward the coil at the origin.
		int pulls = 0;
		for (int i = 0; i < frames; i++)
		{
			ball.transform.position = new Vector3(x, 0, 0);
			ball.velocity = new Vector3(velocity, 0, 0);
			Host.Step();
			if (ball.velocity.x < velocity)
				pulls++;
		}
		return pulls;
	}

	[Fact]
	public void CoilPullsByTimeOrUntilTheBallIsFast()
	{
		UserSettings.setPauseState(false);
		Rigidbody ball = Ball(3);
		CoilObstacleScript coil = Make<CoilObstacleScript>("Coil", "releaseByTime", true, "timerMagnet", 0.5f, "magnetForce", 10f, "radio", 5f);
		Host.Step();
		Assert.Equal(-1.4f, ball.velocity.x, 3);
		Assert.InRange(PullsOver(ball, 3, 0, 60), 28, 32);
		Object.Destroy(coil.gameObject);
		coil = Make<CoilObstacleScript>("Coil", "releaseByForce", true, "magnetForce", 10f, "radio", 5f);
		// A ball at speed 20 is pulled once and then, still at x = 3, not at all for five frames;
		// after a frame at x = 6, outside radio 5, it is pulled in all three frames.
		Assert.Equal(1, PullsOver(ball, 3, 20, 1));
		Assert.Equal(0, PullsOver(ball, 3, 0, 5));
		Assert.Equal(0, PullsOver(ball, 6, 0, 1));
		Assert.Equal(3, PullsOver(ball, 3, 0, 3));
		Object.Destroy(coil.gameObject);
		Make<CoilObstacleScript>("Coil", "releaseByForce", true, "releaseByTime", true, "magnetForce", 10f, "radio", 5f);
		// With both release modes set the coil pulls nothing and writes CoilObstacle Error, which
		// a StringWriter put in place of Console.Error catches.
		StringWriter errors = new StringWriter();
		TextWriter console = System.Console.Error;
		System.Console.SetError(errors);
		Assert.Equal(0, PullsOver(ball, 3, 0, 1));
		System.Console.SetError(console);
		Assert.Contains("CoilObstacle Error", errors.ToString());
	}

	[Fact]
	public void BumperPushesTheBallBack()
	{
		Rigidbody ball = Ball(-1.5f);
		Rigidbody other = Add<Rigidbody>("Other", -1.5f, 0, 5);
		Add<BoxCollider>(other);
		Add<PinballObstacleScript>(Add<BoxCollider>("Bumper"));
		Add<PinballObstacleScript>(Add<BoxCollider>("Bumper", 0, 0, 5));
		ball.velocity = other.velocity = new Vector3(5, 0, 1);
		// Size-1 boxes overlap once their centres are under 1 apart; at 5/60 a frame the ball, 1.5
		// from its bumper, overlaps from the seventh step and leaves with its velocity halved,
		// while Other, meeting its own bumper alike, keeps (5, 0, 1).
		Host.Step(8);
		Assert.Equal(new Vector3(2.5f, 0, 0.5f).ToString(), ball.velocity.ToString());
		Assert.Equal(new Vector3(5, 0, 1).ToString(), other.velocity.ToString());
	}

	static (float, float) RangeOfX(Component c, int frames)
	{
		float min = float.MaxValue, max = float.MinValue;
		for (int i = 0; i < frames; i++)
		{
			Host.Step();
			min = System.Math.Min(min, c.transform.position.x);
			max = System.Math.Max(max, c.transform.position.x);
		}
		return (min, max);
	}

	[Fact]
	public void ValveSlidesByTimerOrBetweenLimits()
	{
		ValvulaScript timed = Make<ValvulaScript>("Timed", "openUp", true, "openByTime", true, "pushVelocity", 3f, "openTime", 0.5f, "pauseTime", 0.5f);
		// Sliding at 3 for 0.5 s covers 1.5, so x spans -1.5 to 0.
		var (min, max) = RangeOfX(timed, 200);
		Assert.Equal(-1.5f, min, 1);
		Assert.Equal(0, max, 1);
		ValvulaScript limited = Make<ValvulaScript>("Limited", "openUp", true, "openByLimits", true, "pushVelocity", 100f, "moveLimit", 2f);
		(min, max) = RangeOfX(limited, 600);
		Assert.Equal(-2, min, 1);
		Assert.Equal(0.7f, max, 1);
		Assert.Equal(0, limited.transform.position.z);
	}

	[Fact]
	public void SliderFollowsTheFingerAlongX()
	{
		SliderScript slider = Make<SliderScript>("Slider", "touchSlideSensibility", 0.01f);
		// Only one of the three frames moves the slider: 50 pixels times 0.01 is 0.5 in x, and the
		// 20 pixels in y are ignored.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
		{
			Input.touches = new[] { new UnityEngine.Touch { phase = phase, deltaPosition = new Vector2(50, 20) } };
			Host.Step();
		}
		Assert.Equal(new Vector3(0.5f, 0, 0).ToString(), slider.transform.position.ToString());
	}

	[Fact]
	public void ShadowFollowsTheBallOnTheGround()
	{
		Rigidbody ball = Ball();
		Shadow shadow = Add<Shadow>("Shadow", 0, -1, 0);
		Host.Set(shadow, "theBall", ball.transform);
		ball.velocity = new Vector3(60, 10, -30);
		// The ball moves by (60, 10, -30) / 60 = (1, 1/6, -0.5); the shadow takes its x and z and
		// keeps its own y of -1.
		Host.Step();
		Assert.Equal(new Vector3(1, -1, -0.5f).ToString(), shadow.transform.position.ToString());
	}

	static GameObject Point(string name, float y)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(0, y, 0);
		return o;
	}

	static Camera[] CameraRig()
	{
		Camera main = Add<Camera>("Main Camera"), holes = Add<Camera>("Holes Camera");
		Add<SpriteRenderer>("Frame").transform.parent = main.transform;
		Make<CameraManager>("CameraManager", "fieldOfViewWithBanner", 50f, "fieldOfViewWithoutBanner", 40f, "pivotCamera", new GameObject("pivot"),
			"pivotCameraHoles", new GameObject("pivotHoles"), "positionWithBanner", Point("with", 1), "positionWithoutBanner", Point("without", 2),
			"cameraMain", main, "cameraHoles", holes);
		Host.Step();
		return new[] { main, holes };
	}

	[Fact]
	public void CameraIsPlacedForTheBanner()
	{
		Camera[] cameras = CameraRig();
		// Without BxAds the pivot stays at 0, the holes camera keeps field of view 60 and Frame
		// stays shown.
		Assert.Equal(0, GameObject.Find("pivot").transform.position.y);
		Assert.Equal(60, cameras[1].fieldOfView);
		Assert.True(GameObject.Find("Frame").renderer.enabled);
		foreach (bool banner in new[] { true, false })
		{
			// Host.Reset clears the old rig so GameObject.Find sees only this one; bannerShowing
			// picks y 1 and view 50, otherwise y 2 and 40, and Frame is hidden either way.
			Host.Reset();
			Make<BxAds>("BxAds", "bannerShowing", banner);
			cameras = CameraRig();
			Assert.Equal(banner ? 1 : 2, GameObject.Find("pivot").transform.position.y);
			Assert.Equal(banner ? 1 : 2, GameObject.Find("pivotHoles").transform.position.y);
			Assert.Equal(new[] { banner ? 50f : 40f, banner ? 50f : 40f }, new[] { cameras[0].fieldOfView, cameras[1].fieldOfView });
			Assert.False(GameObject.Find("Frame").renderer.enabled);
		}
	}

	[Fact]
	public void OrthographicCameraFitsTheScreen()
	{
		var modes = new (ScaleMode, float, float, float)[] { (ScaleMode.ScaleAndCrop, 1.5f, 4.5f, 800 / 480f), (ScaleMode.ScaleToFit, 2, 6, 800 / 480f),
			(ScaleMode.ScaleToFit, 1.5f, 5, 800 / 480f), (ScaleMode.StretchToFill, 1.5f, 5, 1.5f) };
		// Screen aspect is 800/480 = 5/3 and size starts at 5: ScaleToFit to 2 gives 5 * 2 / (5/3)
		// = 6, ScaleAndCrop to 1.5 gives 5 * 1.5 / (5/3) = 4.5, ScaleToFit to 1.5 keeps 5, and
		// StretchToFill keeps 5 but sets the aspect to 1.5; the perspective camera below keeps 5.
		foreach (var (mode, virtualAspect, size, aspect) in modes)
		{
			Camera camera = Add<Camera>("Camera");
			camera.isOrthoGraphic = true;
			Add<FixResolution>(camera, "scaleMode", mode, "virtualAspectRatio", virtualAspect);
			Host.Step();
			Assert.Equal(size, camera.orthographicSize, 4);
			Assert.Equal(aspect, camera.aspect, 4);
		}
		Camera perspective = Add<Camera>("Perspective");
		Add<FixResolution>(perspective, "scaleMode", ScaleMode.ScaleAndCrop, "virtualAspectRatio", 1.5f);
		Host.Step();
		Assert.Equal(5, perspective.orthographicSize);
	}

	[Fact]
	public void MusicPlaysOnAndASecondCopyRemovesItself()
	{
		BGMScript music = Add<BGMScript>("Music");
		// The scene Next adds a second BGMScript; after the load the first copy is still the
		// instance and the second is gone.
		Host.RegisterScene("Next", () => Add<BGMScript>("Music again"));
		Host.Step();
		Assert.True(music.audio.isPlaying);
		Application.LoadLevel("Next");
		Host.Step(2);
		Assert.Same(music, BGMScript.GetInstance());
		Assert.NotNull(GameObject.Find("Music"));
		Assert.Null(GameObject.Find("Music again"));
	}
}
