// The example start: it does the host's part that Unity's player does (building scenes in code,
// feeding touches and tilt, stepping frames) and prints what the game's scripts did.
using System;
using Market;
using UnityEngine;

static class Program
{
	/// <summary>
	/// The level name last reported; Frames prints a load only when Application.loadedLevelName
	/// differs from it.
	/// </summary>
	static string s_scene = string.Empty;

	/// <summary>
	/// Makes a named object at (x, y, z) carrying one T. A MonoBehaviour waits in Host.pending
	/// until the next Host.Step, so fields given by Host.Set before then are in place for its Awake
	/// and Start.
	/// </summary>
	static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return o.AddComponent<T>();
	}

	static Button MakeButton(string name, float x, float y)
	{
		Button button = Add<Button>(name, x, y);
		button.gameObject.AddComponent<BoxCollider2D>();
		button.gameObject.AddComponent<SpriteRenderer>();
		return button;
	}

	static void MainCamera()
	{
		Add<Camera>("Main Camera", 0, 0, -10).gameObject.AddComponent<FadeCamera>();
	}

	/// <summary>
	/// Host.Step carries out a requested LoadLevel at the end of that same frame, so the new
	/// scene's name is printed in the Frames call during which it loaded.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Host.Step();
			if (Application.loadedLevelName != s_scene)
				Console.WriteLine("Scene \"{0}\" loaded.", s_scene = Application.loadedLevelName);
		}
	}

	/// <summary>A finger taps the object, then the scripts run 30 frames, time for a fade to end and its scene to load.</summary>
	static void Tap(string name)
	{
		Console.WriteLine("Tap \"{0}\".", name);
		// The object's world position is projected to screen space so the touch lands on it.
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
		// Each phase gets its own frame, since Host.Step clears Input.touches once a frame ends.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Input.touches = new[] { new Touch { position = new Vector2(p.x, p.y), phase = phase } };
			Frames(1);
		}
		Frames(30);
	}

	/// <summary>
	/// Scene builder registered for "Main": the buttons go into MenuMain's fields by name, and
	/// Host.Set throws MissingFieldException for a name the type lacks.
	/// </summary>
	static void MainScene()
	{
		MainCamera();
		Add<AudioSource>("Music").gameObject.AddComponent<BGMScript>();
		MenuMain menu = Add<MenuMain>("MenuMain");
		Host.Set(menu, "m_play", MakeButton("Play", -2, 0));
		Host.Set(menu, "m_settings", MakeButton("Settings", 2, 0));
	}

	static void SettingsScene()
	{
		MainCamera();
		MenuSettings menu = Add<MenuSettings>("MenuSettings");
		string[] buttons = { "back", "calibrate", "tutorial", "invertAxis", "cameraMotion", "shadows", "sound" };
		// Buttons step 2 units from x -6: back at -6, calibrate at -4, up to sound at 6.
		for (int i = 0; i < buttons.Length; i++)
			Host.Set(menu, buttons[i], MakeButton(buttons[i], -6 + 2 * i, 0));
		foreach (string shown in new[] { "ballCamera", "ballAxis", "ballShadows", "soundOn", "soundOff", "btnBall" })
			Host.Set(menu, shown, Add<SpriteRenderer>(shown, 0, 3).gameObject);
	}

	static void Menus()
	{
		Console.WriteLine("== Menus");
		Host.RegisterScene("Main", MainScene);
		Host.RegisterScene("MenuSettings", SettingsScene);
		// LoadLevel only records the name; the first frame loads and builds Main at its end, and
		// the second runs Awake, OnEnable and Start of the new components before their first
		// Update.
		Application.LoadLevel("Main");
		Frames(1);
		Frames(1);
		Tap("Settings");
		Tap("invertAxis");
		Tap("back");
		Console.WriteLine("Saved: InvertAxis {0}, CameraMotion {1}, Shadows {2}, Sensitivity {3}.", PlayerPrefs.GetInt("InvertAxis"),
			PlayerPrefs.GetInt("CameraMotion"), PlayerPrefs.GetInt("Shadows"), PlayerPrefs.GetFloat("Sensitivity"));
		Tap("Play");
		// Host.Reset clears PlayerPrefs but not UserSettings' static fields, so the axis value is
		// put back to 0 here before the level runs.
		UserSettings.setSwapXYAxis(0);
	}

	static void NewWorld()
	{
		Host.Reset();
		s_scene = Application.loadedLevelName;
	}

	static void Level()
	{
		Console.WriteLine("== Level d1l1");
		NewWorld();
		LevelData level = new GameObject("Game").AddComponent<LevelData>();
		level.Difficulty = 1;
		level.Level = 1;
		Rigidbody ball = Add<Rigidbody>("Ball");
		ball.gameObject.AddComponent<BoxCollider>();
		Host.Set(ball.gameObject.AddComponent<BallController>(), "force", 20f);
		Shadow shadow = Add<Shadow>("BallShadow", 0, -0.5f, 0);
		Host.Set(shadow, "theBall", ball.transform);
		Add<BoxCollider>("Bumper", 0, 0, 1.5f).gameObject.AddComponent<PinballObstacleScript>();
		Input.acceleration = new Vector3(0.4f, 0, 0);
		Console.WriteLine("The device is tilted to the right for a second.");
		// At timeScale 1 each frame is 1/60 s, so 60 frames make the second the message announces.
		for (int frame = 1; frame <= 60; frame++)
		{
			float before = ball.velocity.z;
			Frames(1);
			if (ball.velocity.z < before)
				Console.WriteLine("Frame {0}: the bumper pushed the ball back, z velocity {1:F2} to {2:F2}.", frame, before, ball.velocity.z);
		}
		Console.WriteLine("Ball at {0}, its shadow at {1}.", ball.transform.position, shadow.transform.position);
	}

	static void Stock(string call)
	{
		Store store = Store.Instance;
		Console.WriteLine("{0,-9} currency-1 {1}, item-1 {2}, item-2 {3}, pack-1 {4}, android.test.purchased {5}", call, store.FindCurrency("currency-1").Stock,
			store.FindProduct("item-1").Quantity, store.FindProduct("item-2").Quantity, store.FindProduct("pack-1").Quantity, store.FindProduct("android.test.purchased").Quantity);
	}

	static void Shop()
	{
		Console.WriteLine("== Store");
		NewWorld();
		GameObject shop = new GameObject("Store");
		shop.AddComponent<Store>();
		shop.AddComponent<Market.Test>();
		Frames(1);
		ProductPack pack = new ProductPack { Id = "pack-1" };
		pack.Items.Add(new PackItem { item = "item-2", quantity = 1 });
		pack.Items.Add(new PackItem { item = "currency-1", quantity = 10 });
		Store.Instance.AddCurrency(new Currency { Id = "currency-1" });
		Store.Instance.AddProduct(new[] { new Product { Id = "item-1" }, new Product { Id = "item-2" }, pack,
			new Product { Id = "android.test.purchased", IdIAP = "android.test.purchased" } });
		// m_marketKey is set before the next frame runs StoreOpenIAB's Awake and Start.
		Host.Set(shop.AddComponent<StoreOpenIAB>(), "m_marketKey", "market-key");
		Frames(1);
		// SendMessage calls the named method with no arguments on each MonoBehaviour of the
		// object; Host.Call skips components lacking it.
		foreach (string call in new[] { "Coins", "Virtual", "Pack", "Gift", "Multiple", "IAP", "Consume" })
		{
			shop.SendMessage(call);
			Stock(call);
		}
	}

	static void Main()
	{
		Menus();
		Level();
		Shop();
	}
}
