// The start: plays the Unity player's part for the first scene, Title. It builds the scene's objects
// as the scene holds them, runs the frames, and presses the stage-select button as NGUI would.
using System;
using System.Reflection;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Writes an instance field by name, public or private, so the scene's private references can
	/// be wired up. If no field has that name, GetField returns null and the call throws.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	static GameObject Child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Runs inside EngineHost.LoadScene while building is set, so no component wakes as it is
	/// added. LoadScene wakes them after this returns, so every field set here is in place before
	/// any Awake.
	/// </summary>
	static void BuildTitle()
	{
		var title = new GameObject("Title").AddComponent<Title>();
		var fead = Child("FeadOutBG", title.transform).AddComponent<UISprite>();
		fead.color = new Color(0f, 0f, 0f, 1f);
		var rpg = Child("RPG", title.transform).AddComponent<Collider2D>();
		rpg.enabled = false;
		// The popup frame comes before its package: ActPackage.Awake hides it, after the view woke.
		var frame = Child("Frame", title.transform);
		var view = Child("ActWebView", frame.transform);
		view.AddComponent<SpriteRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(4f, 4f, 0f));
		var package = Child("ActPackage", title.transform).AddComponent<ActPackage>();
		package.frame = frame;
		package.actwebview = view.AddComponent<ActWebView>();
		Set(title, "FeadOutBG", fead);
		Set(title, "RPG", rpg);
		Set(title, "actpackage", package);

		var efect = new GameObject("TitleEfect").AddComponent<TitleEfect>();
		foreach(var strip in new[] { "FilmT", "FilmC", "FilmB" })
		{
			var films = new[] { Child(strip + "0", efect.transform), Child(strip + "1", efect.transform) };
			films[1].transform.localPosition = new Vector3(320f, 0f, 0f);
			// The strip name is also the field name: TitleEfect's FilmT, FilmC and FilmB each get
			// two films, the second 320 units right of the first.
			Set(efect, strip, films);
		}
	}

	static void Main()
	{
		// Reset also empties the registered builders, so it must come before RegisterScene.
		EngineHost.Reset();
		var ads = new GameObject("AdManager");
		var adCamera = Child("AdCamera", ads.transform).AddComponent<Camera>();
		// AdManager is added outside a scene build, so it wakes at once. Its Awake marks the
		// object persistent, so LoadScene's clearing pass keeps it.
		ads.AddComponent<AdManager>().AdCamera = adCamera;
		EngineHost.RegisterScene("Title", BuildTitle);
		EngineHost.LoadScene("Title");
		Console.WriteLine("Loaded: " + Application.loadedLevelName);

		var title = UnityEngine.Object.FindObjectOfType<Title>();
		var fead = GameObject.Find("FeadOutBG").GetComponent<UISprite>();
		var rpg = GameObject.Find("RPG").GetComponent<Collider2D>();
		// Runs 21 frames of 1/60 s, and the first adds no time. Lines print at frames 0, 5, 10, 15
		// and 20, that is t = 0, 0.08, 0.17, 0.25 and 0.33 s.
		for(int frame = 0; frame <= 20; frame++)
		{
			EngineHost.Step();
			if(frame % 5 == 0)
				Console.WriteLine(string.Format("t={0:F2}s fade alpha={1:F2} fade shown={2} RPG button enabled={3}", Time.timeSinceLevelLoad, fead.color.a, fead.gameObject.activeSelf, rpg.enabled));
		}
		var package = UnityEngine.Object.FindObjectOfType<ActPackage>();
		Console.WriteLine("Act-ad popup opened: " + package.frame.activeSelf);

		Console.WriteLine("Press: stage select");
		title.GoStageSelect();
		// Steps until a new scene's name is set or, if none loads, until about 300 frames (5
		// simulated seconds) pass.
		while(Application.loadedLevelName == "Title" && Time.timeSinceLevelLoad < 5f)
			EngineHost.Step();
		Console.WriteLine("Loaded: " + Application.loadedLevelName);
	}
}
