/*
 * Exercises the small game components one at a time, each built with Unity.Make, Unity.Add and
 * Set, often inside a Unity.Load scene, then driven by direct calls or by EngineHost frames of a
 * chosen length. The checks read back positions as formatted strings, scales, sprites, collider
 * and active flags, and the sound names AudioController records. Counter is the target of
 * ObjectLiner's completed event and counts its calls.
 */
using UnityEngine;
using Xunit;

public class ComponentTests
{
	// The completed event's target.
	public class Counter : MonoBehaviour
	{
		public int hits;
		public void Hit() { hits++; }
	}

	static string At(Component c) { return c.transform.position.ToString(); }

	/// <summary>
	/// Each liner moves from its start to a target at (4, 2, 0) and its completed event calls
	/// Counter.Hit; the curve rises to 1 at half time and holds there.
	/// </summary>
	static ObjectLiner Liner(string name, ObjectLiner.AnimationTyoe type, float time, Counter counter)
	{
		var target = Unity.Make(name + "Target");
		target.transform.position = new Vector3(4, 2, 0);
		var liner = Unity.Add<ObjectLiner>(name).Set("target_obj", target.transform).Set("time", time)
			.Set("curve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 1)));
		liner.type = type;
		// The event goes on the AddEventDelegate of the liner's own object.
		liner.GetComponent<AddEventDelegate>()._event.Add(new EventDelegate(counter, "Hit"));
		return liner;
	}

	[Fact]
	public void ObjectLinerMovesAtAConstantRateAndFiresTheCompletedEventOnce()
	{
		Unity.Reset();
		ObjectLiner liner = null;
		Counter counter = null;
		Unity.Load("st1", () => { counter = Unity.Add<Counter>("Counter"); liner = Liner("Liner", ObjectLiner.AnimationTyoe.Constant, 1f, counter); });
		// At 0.5 s of a 1 s constant move the liner is halfway, (2, 1, 0), and the event has not
		// fired.
		EngineHost.Step(0.5f);
		Assert.Equal("(2.0, 1.0, 0.0)", At(liner));
		Assert.Equal(0, counter.hits);

		// Two more half-second frames reach and pass the end: the liner stops on the target, fires
		// once and disables itself, so the extra frame adds no second hit.
		EngineHost.Step(0.5f);
		EngineHost.Step(0.5f);
		Assert.Equal("(4.0, 2.0, 0.0)", At(liner));
		Assert.Equal(1, counter.hits);
		Assert.False(liner.enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ObjectLinerFollowsItsCurveAndATimeOfZeroSnaps()
	{
		Unity.Reset();
		ObjectLiner curve = null, snap = null;
		Counter counter = null;
		Unity.Load("st1", () =>
		{
			counter = Unity.Add<Counter>("Counter");
			curve = Liner("Curve", ObjectLiner.AnimationTyoe.Curve, 1f, counter);
			// A time of 0 finishes during the load, landing on the target and firing once before
			// any frame is stepped.
			snap = Liner("Snap", ObjectLiner.AnimationTyoe.Constant, 0f, counter);
		});
		Assert.Equal("(4.0, 2.0, 0.0)", At(snap));
		Assert.False(snap.enabled);
		Assert.Equal(1, counter.hits);

		// At 0.25 s the curve gives Lerp(0, 1, 0.5) = 0.5, so the liner is halfway; at 1 s it
		// gives 1 and arrives, and the shared counter reaches 2.
		EngineHost.Step(0.25f);
		Assert.Equal("(2.0, 1.0, 0.0)", At(curve));
		EngineHost.Step(0.75f);
		Assert.Equal("(4.0, 2.0, 0.0)", At(curve));
		Assert.Equal(2, counter.hits);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ButtonTweenScaleGrowsAndShrinksBackIgnoringAPressMidTween()
	{
		Unity.Reset();
		ButtonTweenScale btn = null;
		Unity.Load("st1", () => btn = Unity.Add<ButtonTweenScale>("Btn"));
		btn.StarUp();
		// After 0.05 s the scale has grown to 1.03.
		EngineHost.Step(0.05f);
		Assert.Equal(1.03f, btn.transform.localScale.x, 4);
		// A second press during the tween leaves the scale where it is.
		btn.StarUp();
		Assert.Equal(1.03f, btn.transform.localScale.x, 4);

		// Frames of 0.025 s over 0.2 s take the tween out and back to 1; only then does a new
		// press grow it again.
		EngineHost.Run(0.2f, 0.025f);
		Assert.Equal(1f, btn.transform.localScale.x, 4);
		btn.StarUp();
		EngineHost.Step(0.025f);
		Assert.True(btn.transform.localScale.x > 1.01f);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BtnChangeShowsTheDownSpriteWhilePressed()
	{
		Unity.Reset();
		Camera cam = null;
		SpriteRenderer sprite = null;
		Unity.Load("st1", () =>
		{
			cam = Unity.Add<Camera>("Main Camera");
			cam.tag = "MainCamera";
			sprite = Unity.Make("Btn", null, typeof(SpriteRenderer), typeof(Collider2D), typeof(BtnChange)).GetComponent<SpriteRenderer>();
			sprite.GetComponent<BtnChange>().Set("down", new Sprite("down")).Set("up", new Sprite("up"));
		});
		// The pointer goes on the camera's screen point for the world origin, inside the
		// Collider2D's unit box; the down sprite shows while pressed, the up sprite after release,
		// each after a frame.
		EngineHost.SetMouse(cam.WorldToScreenPoint(Vector3.zero), down: true);
		EngineHost.Step();
		Assert.Equal("down", sprite.sprite.name);
		EngineHost.SetMouse(cam.WorldToScreenPoint(Vector3.zero), up: true);
		EngineHost.Step();
		Assert.Equal("up", sprite.sprite.name);
	}

	[Fact]
	public void BtnPosTakesTheButtonsPositionOnceAtStart()
	{
		Unity.Reset();
		GameObject btn = null, follower = null;
		Unity.Load("st1", () =>
		{
			btn = Unity.Make("Btn");
			btn.transform.position = new Vector3(3, 4, 0);
			// BtnPos copies the button's position once at start; a later move of the button is not
			// followed.
			follower = Unity.Add<BtnPos>("BtnPos").Set("Btn", btn).gameObject;
		});
		Assert.Equal("(3.0, 4.0, 0.0)", At(follower.transform));
		btn.transform.position = new Vector3(1, 1, 0);
		EngineHost.Step();
		Assert.Equal("(3.0, 4.0, 0.0)", At(follower.transform));
	}

	[Fact]
	public void ShineAnimesSwapTheirTwoSprites()
	{
		Unity.Reset();
		var sprites = new[] { new Sprite("s0"), new Sprite("s1") };
		ShineAnime shine = null;
		ShineAnime1 shine1 = null;
		Unity.Load("st1", () =>
		{
			shine = Unity.Make("Shine", null, typeof(SpriteRenderer), typeof(ShineAnime)).GetComponent<ShineAnime>().Set("ShineSprite", sprites);
			// ShineAnime sets a SpriteRenderer's sprite and ShineAnime1 a UI2DSprite's sprite2D,
			// both from the same two sprites.
			shine1 = Unity.Make("Shine1", null, typeof(UI2DSprite), typeof(ShineAnime1)).GetComponent<ShineAnime1>().Set("ShineSprite", sprites);
		});
		shine.Change1();
		shine1.Change1();
		Assert.Same(sprites[1], shine.GetComponent<SpriteRenderer>().sprite);
		Assert.Same(sprites[1], shine1.GetComponent<UI2DSprite>().sprite2D);
		shine.Change0();
		shine1.Change0();
		Assert.Same(sprites[0], shine.GetComponent<SpriteRenderer>().sprite);
		Assert.Same(sprites[0], shine1.GetComponent<UI2DSprite>().sprite2D);
	}

	[Fact]
	public void FaceChangeShowsTheNumberedFace()
	{
		Unity.Reset();
		var face = Unity.Add<UI2DSprite>("Face");
		var change = Unity.Add<FaceChange>("FaceChange").Set("Face", face);
		change.FaceSprite = new[] { new Sprite("f0"), new Sprite("f1"), new Sprite("f2") };
		// FaceChangeDisp indexes FaceSprite directly, so 2 shows the third sprite.
		change.FaceChangeDisp(2);
		Assert.Same(change.FaceSprite[2], face.sprite2D);
	}

	/// <summary>
	/// Makes a component of type T together with the Collider2D the code under test enables and
	/// disables.
	/// </summary>
	static T Btn<T>(string name) where T : Component
	{
		return Unity.Make(name, null, typeof(T), typeof(Collider2D)).GetComponent<T>();
	}

	// NGUIManager's Awake needs only its tagged objects; the rest of the room is not built.
	[Fact]
	public void ActionSelectAnimeReportsTheSlideEndsToNGUIManager()
	{
		Unity.Reset();
		NGUIManager ui = null;
		UISprite close = null, box = null;
		UI2DSprite choice = null;
		UILabel text = null;
		GameObject select = null;
		Unity.Load("st2", () =>
		{
			// The tagged objects are made before NGUIManager in the same load, so they exist when
			// it wakes.
			foreach(var tag in new[] { "GameManager", "ActionCollider", "GimmicUpCollider", "GimmicItemUpCollider", "TextCollider" })
				Unity.Make(tag).tag = tag;
			Unity.Add<GimmicGroup>("GimmicGroup").tag = "GimmicGroup";
			Unity.Add<GimmicItemGroup>("GimmicItemGroup").tag = "GimmicItemGroup";
			ui = Unity.Add<NGUIManager>("NGUIManager").Set("ActionSelect", select = Unity.Make("ActionSelect"))
				.Set("ActionText", text = Unity.Add<UILabel>("ActionText")).Set("ActionCloseBtn", close = Btn<UISprite>("Close"))
				.Set("ActionIconBox", box = Btn<UISprite>("IconBox")).Set("ActionSelectBtn", new[] { choice = Btn<UI2DSprite>("Btn0") })
				.Set("ActionTexWindow", new UI2DSprite[0]);
		});
		// ActionSelectAnime is added after the load; the three colliders are disabled first so
		// SlidInEnd has something to turn on.
		var anime = Unity.Add<ActionSelectAnime>("ActionSelectBtns");
		foreach(var c in new Component[] { close, box, choice }) c.GetComponent<Collider2D>().enabled = false;
		anime.SlidInEnd();
		Assert.All(new Component[] { close, box, choice }, c => Assert.True(c.GetComponent<Collider2D>().enabled));

		// Before SlidOutEnd the action collider is active, the close button transparent and the
		// icon box collider off; SlidOutEnd hides the collider, the select panel and the text,
		// restores full alpha and re-enables the box.
		ui.ActionCollider.SetActive(true);
		close.color = new Color(1, 1, 1, 0);
		box.GetComponent<Collider2D>().enabled = false;
		anime.SlidOutEnd();
		Assert.False(ui.ActionCollider.activeSelf || select.activeSelf || text.gameObject.activeSelf);
		Assert.Equal(1f, close.color.a);
		Assert.True(box.GetComponent<Collider2D>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ClearStampAnimeStampsWithItsSoundAndTheRectangle()
	{
		Unity.Reset();
		var rect = Unity.Add<Animation>("Rectangle");
		// PlayCameraQuake is expected to play the stamp sound and start the Rectangle animation.
		Unity.Add<ClearStampAnime>("ClearStamp").Set("Rectangle", rect).PlayCameraQuake();
		Assert.Contains("レクタングル判子", AudioController.Played);
		Assert.True(rect.isPlaying);
	}

	[Fact]
	public void ResultAnimationEndRelaysItsEventsToResult()
	{
		Unity.Reset();
		var result = Unity.Add<Result>("Result").Set("BlackBG", Unity.Add<SpriteRenderer>("BlackBG"));
		result.Text = Unity.Add<UILabel>("Text");
		result.Text.gameObject.SetActive(false);
		// TextCnt starts at 0 and the text is hidden, so ShootStart's effect on both can be seen.
		result.TextCnt = 0;
		var relay = Unity.Add<ResultAnimationEnd>("Anime");
		relay.GM = result;
		// ShootStart plays the expected sound, shows the first line and moves TextCnt to 1.
		relay.ShootStart();
		Assert.Contains("爆発", AudioController.Played);
		Assert.Equal("「艦長！見張りより報告！」", result.Text.text);
		Assert.True(result.Text.gameObject.activeSelf);
		Assert.Equal(1, result.TextCnt);

		// AnimationEnd with No 8 hides the text again.
		relay.No = 8;
		relay.AnimationEnd();
		Assert.False(result.Text.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DestroyMyselfRemovesTheComponentAfterAFifthOfASecond()
	{
		Unity.Reset();
		Unity.Load("Title", () => Unity.Add<DestroyMyself>("Logo"));
		// At 0.15 s the component is still there and by 0.25 s it is gone, which brackets the
		// delay at 0.2 s.
		EngineHost.Run(0.15f);
		Assert.NotNull(GameObject.Find("Logo").GetComponent<DestroyMyself>());
		EngineHost.Run(0.1f);
		Assert.Null(GameObject.Find("Logo").GetComponent<DestroyMyself>());
	}

	[Fact]
	public void TapEffectPutsTheTouchPlaceholderAtTheTap()
	{
		Unity.Reset();
		InputEventTrigger trigger = null;
		Unity.Load("st1", () =>
		{
			var cam = Unity.Add<Camera>("View Camera");
			cam.orthographicSize = 3.75f;
			cam.transform.position = new Vector3(1, 0, -10);
			trigger = Unity.Add<InputEventTrigger>("InputEventTrigger");
		});
		// The View Camera is at x 1 with 128 pixels a unit: (448, 608) gives x 1 + (448 - 320) /
		// 128 = 2, y (608 - 480) / 128 = 1, and z is the camera's -10.
		EngineHost.SetMouse(new Vector3(448, 608, 0));
		trigger.TapEffect();
		Assert.Equal("(2.0, 1.0, -10.0)", At(GameObject.Find("TouchBase(Clone)").transform));
		Assert.Empty(EngineHost.Exceptions);
	}
}
