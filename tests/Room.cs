// Test helper: a room stage scene "stN" as the scenes hold it (GM_Base, NGUIManager, the toolbars, the
// groups, every tag and name they look up), the stage's own gimmicks and fields through a hook, and taps.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Room
{
	// Room furniture on the stage group (hint taps bound by GM_Base.Start); ">View" opens that close-up.
	const string Furniture = "Neet Clock PCTable>PCTableUp BedShelf>BedShelfUp ToiletShelf0>ToiletShelf0Up ToiletShelf1>ToiletShelf1Up " +
		"ToiletObj>ToiletUp EntranceShelf>EntranceShelfUp EntrancePost>EntrancePostUp EntranceBoxShoes>EntranceBoxShoesUp EntranceCarpet " +
		"Kashitsuki>KashitsukiUp TvBoard>TvBoardUp TvShelf>TvShelfUp Sofa GomiBox BathWall BathMonitor>BathMonitorUp BathTab Semendai " +
		"BathOutlet>BathOutletUp Kankisen Conro Shink KitchenShelf0>KitchenShelf0Up KitchenShelf1>KitchenShelf1Up KitchenSlide0>KitchenSlide0Up " +
		"KitchenSlide1>KitchenSlide1Up KitchenRange>KitchenRangeUp KitchenReizoko>KitchenReizokoUp KitchenFloor>KitchenFloorUp";
	// Close-up views (GimmicGroup children) and the gimmicks in them that GM_Base.Start binds.
	const string Views = "PCTableUp:PCTableClose,PCTableOpen;BedShelfUp:BedShlefTopClose,BedShlefBottomClose,BedShlefTopOpen,BedShlefBottomOpen;" +
		"ToiletShelf0Up:ToiletShlefCover0;ToiletShelf1Up:ToiletShlefCover1;ToiletUp:ToiletBase;EntranceShelfUp:;EntrancePostUp:PostCover;" +
		"EntranceBoxShoesUp:BoxShoesCover0,BoxShoesCover1;KashitsukiUp:KashitsukiCover;" +
		"TvBoardUp:TvBoardTopClose,TvBoardBottomClose,TvBoardTopOpen,TvBoardBottomOpen;" +
		"TvShelfUp:TvShlefTopColse,TvShlefBottomColse,TvShlefTopOpen,TvShlefBottomOpen;BathOutletUp:BathOutletCover;" +
		"BathMonitorUp:MonitorBtn0,MonitorBtn1,MonitorBtn2,MonitorBtn3;" +
		"KitchenShelf0Up:KitchenShelfTopOpen1,KitchenShelfBottomOpen1,KitchenShelfTopClose1,KitchenShelfBottomClose1;" +
		"KitchenShelf1Up:KitchenShelfOpen;KitchenSlide0Up:KitchenSlideDoor0,KitchenSlideDoor1;KitchenSlide1Up:KitchenSlideDoor2,KitchenSlideDoor3;" +
		"KitchenRangeUp:KitchenRangeOpen;KitchenReizokoUp:ReizokoTop,ReizokoBottom;KitchenFloorUp:KitchenFoorCover;" +
		"DrawerShelf:;DrawerBottom:;ShelfTenkey:;BoxTenkeyUp:;BoxTenkey:";

	/// <summary>Toolbar item slots (UseItemBox/ItemBox length).</summary>
	public const int Slots = 6;
	static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
	static readonly Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();
	static Transform stageObj, gimmics, items, ui;
	static int spot;

	/// <summary>The "View Camera" (Camera.main) the taps go through.</summary>
	public static Camera ViewCamera;
	/// <summary>The "Input" object's InputEventTrigger.</summary>
	public static InputEventTrigger Input;
	public static GM_Base GM { get { return Singleton<GM_Base>.Instance; } }
	public static NGUIManager UI { get { return Singleton<NGUIManager>.Instance; } }
	public static NGUI_Toolbar_B ToolB { get { return GM.toolB; } }
	public static NGUI_Toolbar_T ToolT { get { return GM.toolT; } }

	/// <summary>
	/// Loads the room as scene (e.g. "st7") with the GM_StN component of type gm; stage(gm) runs inside the
	/// scene builder (before Awake) to add the stage's gimmicks (Stage/Gimmick/ItemView/ItemGimmick/Obj) and
	/// set its fields (gm.Set(...)); in the hook take UI parts by Room.Get("Toolbar_T") etc. (GM, ToolB are
	/// not awake yet). Steps until the intro fade has ended (InputEventTrigger.InitEnd and StartFeadEnd ran;
	/// the intro text is typing). Call Unity.Reset() (and set PlayerPrefs) before. Retry reloads it.
	/// </summary>
	public static GM_Base Load(string scene, Type gm, Action<GM_Base> stage = null)
	{
		EngineHost.RegisterScene(scene, () => Build(gm, stage));
		EngineHost.LoadScene(scene);
		for(int i = 0; i < 600 && !Ready; i++) EngineHost.Step();
		return GM;
	}

	/// <summary>True once the intro fade has handed input over (InputEventTrigger.InitEnd).</summary>
	public static bool Ready { get { return Input != null && (bool)Input.Get("init"); } }

	static void Build(Type gmType, Action<GM_Base> stage)
	{
		made.Clear(); views.Clear(); spot = 0;
		if(UnityEngine.Object.FindObjectOfType<AdManager>() == null) Unity.Add<AdManager>("AdManager");
		var gm = (GM_Base)Unity.Make("GameManager", null, gmType).GetComponent(gmType);
		gm.gameObject.tag = "GameManager";
		var cam = Unity.Add<Camera>("View Camera");
		cam.gameObject.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		ViewCamera = cam;
		Input = Unity.Add<InputEventTrigger>("Input");
		Input.gameObject.tag = "Input";
		Input.taplayers = 1;
		Unity.Add<SavetoSaver>("SavetoSaver");

		var sg = Unity.Make("StageGroup", null, typeof(StageGroup));
		sg.tag = "StageGroup";
		for(int i = 0; i < 6; i++)
		{
			var bg = Unity.Add<SpriteRenderer>("BG" + i, sg.transform);
			bg.gameObject.tag = "BG" + i;
			bg.transform.position = new Vector3(i * 20, 0, 10);
		}
		stageObj = Unity.Make("StageObj", sg.transform, typeof(ObjGroup)).transform;
		gimmics = Unity.Make("GimmicGroup", null, typeof(GimmicGroup)).transform;
		gimmics.gameObject.tag = "GimmicGroup";
		items = Unity.Make("GimmicItemGroup", null, typeof(GimmicItemGroup)).transform;
		items.gameObject.tag = "GimmicItemGroup";
		foreach(var v in Views.Split(';'))
		{
			var p = v.Split(':');
			View(p[0]);
			foreach(var g in p[1].Split(',', StringSplitOptions.RemoveEmptyEntries)) Gimmick(g, p[0]);
		}
		foreach(var f in Furniture.Split(' '))
		{
			var p = f.Split('>');
			Stage(p[0], p.Length > 1 ? p[1] : null);
		}
		Obj("ToiletOpenGimmic", views["ToiletUp"].transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
		Obj("ToiletClose", views["ToiletUp"].transform, typeof(SpriteRenderer));

		BuildUI(gm);
		if(stage != null) stage(gm);
	}

	static GameObject U(string name, Transform parent, bool active, params Type[] types)
	{
		var go = Unity.Make(name, parent ?? ui, types);
		go.layer = 5;
		go.SetActive(active);
		return go;
	}
	static T U<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return U(name, parent, active, typeof(T)).GetComponent<T>();
	}
	static GameObject Btn(string name, bool active = true, bool on = true)
	{
		var go = U(name, null, active, typeof(UISprite), typeof(Collider2D));
		go.GetComponent<Collider2D>().enabled = on;
		return go;
	}
	static GameObject Tagged(string tag, params Type[] types)
	{
		var go = U(tag, null, true, types);
		go.tag = tag;
		return go;
	}

	static void BuildUI(GM_Base gm)
	{
		var root = Unity.Make("UI Root", null, typeof(NGUIManager), typeof(NGUI_Text));
		root.transform.position = new Vector3(100, 100, 0);
		ui = root.transform;
		Tagged("NGUICamera", typeof(Camera));
		foreach(var t in new[] { "FeadCollider", "ActionCollider", "GimmicUpCollider", "GimmicItemUpCollider", "TextCollider", "CutinCollider", "HintCollider", "MenuCollider" })
			Tagged(t, typeof(Collider2D));
		Tagged("FeadBG", typeof(UISprite)).GetComponent<UISprite>().color = new Color(0, 0, 0, 1);
		var clear = U("ClearBtn", null, true, typeof(UI2DSprite), typeof(Collider2D));
		clear.GetComponent<Collider2D>().enabled = false;
		clear.GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 0);

		var info = Tagged("Info", typeof(NGUI_Info)).GetComponent<NGUI_Info>();
		info.Set("Menu", U("Menu", null, false));

		var tb = Tagged("Toolbar_B", typeof(NGUI_Toolbar_B), typeof(UIAnchor)).GetComponent<NGUI_Toolbar_B>();
		tb.Set("info", info);
		tb.LeftBtn = Btn("LeftBtn", true, false); tb.LeftBtn.GetComponent<UISprite>().enabled = false;
		tb.RightBtn = Btn("RightBtn", true, false); tb.RightBtn.GetComponent<UISprite>().enabled = false;
		tb.UpCloseBtn = Btn("UpCloseBtn", false);
		tb.UpItemCloseBtn = Btn("UpItemCloseBtn", false);
		tb.TextCloseBtn = Btn("TextCloseBtn", false);
		tb.Text = U<UILabel>("Text", null, false);
		tb.TextOnly = U<UILabel>("TextOnly", null, false);
		tb.Chara = new FaceChange[9];
		for(int i = 0; i < 9; i++)
		{
			var c = U("Chara" + i, null, false, typeof(UI2DSprite), typeof(FaceChange)).GetComponent<FaceChange>();
			c.Set("Face", c.GetComponent<UI2DSprite>());
			c.FaceSprite = new Sprite[8];
			for(int f = 0; f < 8; f++) c.FaceSprite[f] = new Sprite("chara" + i + "_face" + f);
			tb.Chara[i] = c;
		}
		var places = new Sprite[6];
		for(int i = 0; i < 6; i++) places[i] = new Sprite("place" + i);
		tb.Set("Place", U<UI2DSprite>("Place")).Set("PlaceSprite", places);

		var tt = Tagged("Toolbar_T", typeof(NGUI_Toolbar_T), typeof(UIAnchor)).GetComponent<NGUI_Toolbar_T>();
		tt.UseItemBox = new UISprite[Slots];
		tt.ItemBox = new UISprite[Slots];
		for(int i = 0; i < Slots; i++)
		{
			tt.UseItemBox[i] = Btn("UseItemBox" + i).GetComponent<UISprite>();
			tt.UseItemBox[i].spriteName = "item_box_off";
			tt.ItemBox[i] = U<UISprite>("ItemBox" + i);
			tt.ItemBox[i].enabled = false;
		}
		tt.MenuBtn = Btn("MenuBtn");
		tt.BtnHint = Btn("BtnHint");
		tt.Set("MenuCloseBtn", Btn("MenuCloseBtn")).Set("BtnHintClose", Btn("BtnHintClose"))
			.Set("HintCollider", GameObject.FindGameObjectWithTag("HintCollider"))
			.Set("hintview", U<AdWebViewHint>("HintView"));
		gm.Set("Toolbar_T", tt.GetComponent<UIAnchor>());

		var ng = root.GetComponent<NGUIManager>();
		var select = U("ActionSelect", null, false);
		var anime = U("ActionSelectBtns", select.transform, true, typeof(Animation), typeof(ActionSelectAnime));
		var frames = new[] { new Sprite("up_chara_frame0"), new Sprite("up_chara_frame1") };
		var btns = new UI2DSprite[3];
		var windows = new UI2DSprite[3];
		for(int i = 0; i < 3; i++)
		{
			var b = U("Btn" + i, select.transform, true, typeof(UI2DSprite), typeof(Collider2D));
			b.GetComponent<Collider2D>().enabled = false;
			btns[i] = b.GetComponent<UI2DSprite>();
			btns[i].sprite2D = frames[0];
			windows[i] = U<UI2DSprite>("ActionTexWindow" + i, select.transform);
		}
		var rect = U("Rectangle", null, false, typeof(Animation));
		var stamp = U("ClearStamp", rect.transform, true, typeof(Animation), typeof(UI2DSprite), typeof(ClearStampAnime));
		stamp.GetComponent<ClearStampAnime>().Set("Rectangle", rect.GetComponent<Animation>());
		stamp.GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 0);
		var fead = U<UISprite>("Fead", null, false);
		fead.color = new Color(0, 0, 0, 0);
		ng.Set("info", info).Set("toolT", tt).Set("toolB", tb).Set("Rectangle", rect).Set("Fead", fead.gameObject).Set("FeadBG", fead)
			.Set("HintObj", U("Hint", null, false)).Set("ActionSelect", select).Set("ActionSelectBtns", anime.GetComponent<Animation>())
			.Set("ActionIconBox", Btn("ActionIconBox").GetComponent<UISprite>()).Set("ActionBox", U<UISprite>("ActionBox"))
			.Set("ActionText", U<UILabel>("ActionText", null, false)).Set("ActionTexWindow", windows)
			.Set("ActionCloseBtn", Btn("ActionCloseBtn", true, false).GetComponent<UISprite>()).Set("UIActionCollider", U<UI2DSprite>("UIActionCollider", select.transform))
			.Set("ActionSelectBtn", btns).Set("ActionSelectSprite", frames)
			.Set("Shine", U<Animation>("ClearShine", rect.transform)).Set("ClearStamp", stamp.GetComponent<Animation>());
	}

	/// <summary>
	/// An object at its own spot in the room (no two spots overlap), under parent, with the given
	/// components; a Collider2D gets a 0.5 box. Found later by Get(name).
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, params Type[] types)
	{
		var go = Unity.Make(name, parent, types);
		go.transform.position = new Vector3(-3f + (spot % 11) * 0.6f, 4.6f - (spot / 11) * 0.6f, 0);
		spot++;
		var col = go.GetComponent<Collider2D>();
		if(col != null) col.size = new Vector2(0.5f, 0.5f);
		if(!made.ContainsKey(name)) made[name] = go;
		return go;
	}

	static GameObject Ev(string name, Transform parent, params Type[] extra)
	{
		foreach(Transform t in parent) if(t.name == name) return t.gameObject;
		var types = new List<Type> { typeof(SpriteRenderer), typeof(Collider2D), typeof(GimmicEventBase) };
		types.AddRange(extra);
		return Obj(name, parent, types.ToArray());
	}

	/// <summary>
	/// A tappable piece of the room on the stage group (GimmicEventBase, Collider2D, SpriteRenderer, extra),
	/// made if missing; view (made if missing) becomes its UpObj close-up.
	/// </summary>
	public static GameObject Stage(string name, string view = null, params Type[] extra)
	{
		var go = Ev(name, stageObj, extra);
		if(view != null) go.GetComponent<GimmicEventBase>().Set("UpObj", View(view));
		return go;
	}

	/// <summary>A close-up view: a GimmicGroup child with ObjGroup, hidden at Start; made if missing.</summary>
	public static GameObject View(string name)
	{
		GameObject v;
		if(!views.TryGetValue(name, out v)) views[name] = v = Unity.Make(name, gimmics, typeof(ObjGroup));
		return v;
	}

	/// <summary>A gimmick inside the close-up view (made if missing), with ButtonTweenScale like the scene's buttons.</summary>
	public static GameObject Gimmick(string name, string view, params Type[] extra)
	{
		var types = new List<Type>(extra) { typeof(ButtonTweenScale) };
		return Ev(name, View(view).transform, types.ToArray());
	}

	/// <summary>An item close-up: a GimmicItemGroup child named as the item sprite ItemGet opens; made if missing.</summary>
	public static GameObject ItemView(string name)
	{
		GameObject v;
		if(!views.TryGetValue(name, out v)) views[name] = v = Unity.Make(name, items, typeof(ObjGroup));
		return v;
	}

	/// <summary>A gimmick inside the item view (made if missing).</summary>
	public static GameObject ItemGimmick(string name, string itemView, params Type[] extra)
	{
		return Ev(name, ItemView(itemView).transform, extra);
	}

	/// <summary>The first object made under the name (furniture, gimmicks, Obj), else the UI part ("Btn0", "Menu", "ActionIconBox", ...).</summary>
	public static GameObject Get(string name)
	{
		GameObject go;
		if(made.TryGetValue(name, out go) && go) return go;
		return Find(ui, name) ?? throw new ArgumentException("no object " + name);
	}
	static GameObject Find(Transform parent, string name)
	{
		foreach(Transform t in parent)
			if(t.name == name) return t.gameObject;
			else if(Find(t, name) is GameObject go) return go;
		return null;
	}

	/// <summary>Taps the object as a player does: mouse down on its collider for one frame, then released.</summary>
	public static void Tap(GameObject go)
	{
		EngineHost.SetMouse(ViewCamera.WorldToScreenPoint(go.transform.position), down: true);
		EngineHost.Step();
		EngineHost.SetMouse(UnityEngine.Input.mousePosition);
	}
	public static void Tap(string name) { Tap(Get(name)); }

	/// <summary>
	/// An NGUI button tap: click runs only if the button is active and its collider (if any) enabled, as
	/// NGUI delivers it; then one frame. Returns whether it ran.
	/// </summary>
	public static bool Button(GameObject button, Action click)
	{
		var col = button.GetComponent<Collider2D>();
		bool on = button.activeInHierarchy && (col == null || col.enabled);
		if(on) click();
		EngineHost.Step();
		return on;
	}

	/// <summary>One tap on the text close button (NGUIManager.TextUnDisp): shows the whole line while typing, else closes.</summary>
	public static bool CloseText() { return Button(ToolB.TextCloseBtn, UI.TextUnDisp); }

	/// <summary>Closes the text showing now: taps once more if the first tap only finished the typing.</summary>
	public static void Dismiss()
	{
		bool typing = ToolB.TextBeeline;
		CloseText();
		if(typing) CloseText();
	}

	/// <summary>True while a text (with or without speaker) is shown.</summary>
	public static bool TextShown { get { return ToolB.Text.gameObject.activeSelf || ToolB.TextOnly.gameObject.activeSelf; } }

	/// <summary>Taps toolbar slot i (NGUIManager.UseItem("ItemBoxi")): select, then view, then deselect.</summary>
	public static bool Slot(int i) { return Button(ToolT.UseItemBox[i].gameObject, () => UI.UseItem("ItemBox" + i)); }

	/// <summary>A drag from the object's spot: mouse down, then held one frame at each x offset, then up.</summary>
	public static void Swipe(GameObject go, params float[] dx)
	{
		var p = go.transform.position;
		EngineHost.SetMouse(ViewCamera.WorldToScreenPoint(p), down: true);
		EngineHost.Step();
		foreach(var x in dx) { EngineHost.SetMouse(ViewCamera.WorldToScreenPoint(p + new Vector3(x, 0, 0)), held: true); EngineHost.Step(); }
		EngineHost.SetMouse(UnityEngine.Input.mousePosition, up: true);
		EngineHost.Step();
	}

	/// <summary>Steps whole frames for the given seconds.</summary>
	public static void Run(float seconds) { EngineHost.Run(seconds); }
}
