/*
 * Gives each xunit test class a fresh world by calling Host.Reset on construction and again on
 * Dispose, and offers builders that add components to new game objects, fill their fields by name
 * through Host.Set and read private fields by reflection. The input helpers map world positions to
 * screen pixels through Camera.main and step one Host frame per call, so a camera must exist
 * before Touch or Tap. Parallel runs are turned off for the assembly because every test shares the
 * one static Host world.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts and ends on an empty world and builds the objects its scene needs.</summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest() { Host.Reset(); }

	public void Dispose() { Host.Reset(); }

	protected static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return o.AddComponent<T>();
	}

	protected static T Add<T>(Component on, params object[] fields) where T : Component
	{
		T c = on.gameObject.AddComponent<T>();
		// Fields come as name, value pairs, so ("force", 10f) sets force to 10; an odd count fails
		// when it reaches the missing value.
		for (int i = 0; i < fields.Length; i += 2)
			Host.Set(c, (string)fields[i], fields[i + 1]);
		return c;
	}

	protected static T Make<T>(string name, params object[] fields) where T : Component
	{
		return Add<T>(new GameObject(name).transform, fields);
	}

	protected static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>The main camera at z = -10, with FadeCamera, which the menus fade through.</summary>
	protected static FadeCamera MainCamera()
	{
		return Add<FadeCamera>(Add<Camera>("Main Camera", 0, 0, -10));
	}

	protected static Button MakeButton(string name, float x, float y)
	{
		Button b = Add<Button>(name, x, y);
		Add<BoxCollider2D>(b);
		Add<SpriteRenderer>(b);
		return b;
	}

	protected static GameObject Sprite(string name)
	{
		return Add<SpriteRenderer>(name).gameObject;
	}

	protected static void Touch(Vector3 world, TouchPhase phase, int finger = 0)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Input.touches = new[] { new UnityEngine.Touch { fingerId = finger, position = new Vector2(p.x, p.y), phase = phase } };
		Host.Step();
	}

	protected static void Tap(Component c)
	{
		Touch(c.transform.position, TouchPhase.Began);
		Touch(c.transform.position, TouchPhase.Ended);
	}

	/// <summary>Steps frames until a scene loads, as a fade ends.</summary>
	protected static string NextScene()
	{
		// Gives up after 120 frames and then returns the unchanged name.
		string was = Application.loadedLevelName;
		for (int i = 0; i < 120 && Application.loadedLevelName == was; i++)
			Host.Step();
		return Application.loadedLevelName;
	}
}
