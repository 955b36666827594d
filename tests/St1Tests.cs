/*
 * Drives stage 1 through the GM_St1 opening and the rubbish box. Scene builds the bags, the two
 * box states with their close-ups, the fade, three arrows and the action bar objects. The static
 * gm field lets Open press the action button on both the UI and the GM. The first test follows the
 * arrows through opening the action bar and picking action 1 to cut the box. The second checks
 * that the box waits for the bags and stays shut under another action.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class St1Tests
{
	/// <summary>
	/// Set from Room.GM right after each intro, so Open and the action callbacks reach the current
	/// stage's GM.
	/// </summary>
	static GM_St1 gm;
	/// <summary>
	/// Presses the UI's action button and then the GM's, so both sides react to the one tap.
	/// </summary>
	static void Open() { Room.UI.ActionBtnPush(); gm.ActionBtnPush(); }
	static bool Arrow(int i) { return Room.Get("Arrow" + i).GetComponent<UI2DSprite>().enabled; }

	static void Scene(GM_Base g)
	{
		var gomi = Room.Stage("Gomi");
		var box0 = Room.Stage("GomiBox0", "GomiBoxUp");
		// GomiBox0 starts untappable, and the second box and its close-up start hidden.
		box0.GetComponent<Collider2D>().enabled = false;
		var box1 = Room.Stage("GomiBox1", "GomiBoxUp");
		box1.SetActive(false);
		var up1 = Room.Gimmick("GomiBoxUp1", "GomiBoxUp");
		up1.SetActive(false);
		Room.ItemView("item_gomibukuro_s");
		var fead = Room.Obj("St1FeadBG", null, typeof(UISprite), typeof(Collider2D));
		var arrows = new UI2DSprite[3];
		for(int i = 0; i < 3; i++) (arrows[i] = Room.Obj("Arrow" + i, null, typeof(UI2DSprite)).GetComponent<UI2DSprite>()).enabled = false;
		var icon = Room.Get("ActionIconBox").GetComponent<Collider2D>();
		icon.enabled = false;
		g.Set("Toolbar_TObj", GameObject.FindGameObjectWithTag("Toolbar_T")).Set("St1FeadBG", fead.GetComponent<UISprite>())
			.Set("main_camera", Room.ViewCamera).Set("ui_camera", GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<Camera>())
			.Set("Shine", Room.Obj("Shine", null, typeof(Animation)).GetComponent<Animation>())
			.Set("GomiObj", new[] { gomi, Room.Obj("Gomi1") }).Set("GomiBoxObj", new[] { box0, box1 })
			.Set("GomiBoxUpObj", new[] { Room.Gimmick("GomiBoxUp0", "GomiBoxUp"), up1 })
			.Set("TvRPG", Room.Obj("TvRPG", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>())
			.Set("TvRPGFlash", Room.Obj("TvRPGFlash", null, typeof(UI2DSprite)).GetComponent<UI2DSprite>())
			.Set("TvRPGFlashBG", Room.Obj("TvRPGFlashBG", null, typeof(UI2DSprite)).GetComponent<UI2DSprite>())
			.Set("TvRPGSpriter", new Sprite("tv_rpg")).Set("OpCollider", Room.Obj("OpCollider", null, typeof(Collider2D)))
			.Set("ActionIconBox", icon).Set("Arrow", arrows).Set("ActionCloseBtn", Room.Get("ActionCloseBtn").GetComponent<UISprite>())
			.Set("ActionSelectBtn", new[] { 0, 1, 2 }.Select(i => Room.Get("Btn" + i).GetComponent<UI2DSprite>()).ToArray());
	}





	[Fact]
	public void OpeningThenTheHeroCutsTheBoxAndTheBagClearsTheStage()
	{
		var seen = Stage.Intro<GM_St1>(1, Scene, 112);
		gm = (GM_St1)Room.GM;
		// The opening plays texts 1 to 20 and then 111 and 112.
		Assert.Equal(Enumerable.Range(1, 20).Concat(new[] { 111, 112 }), seen);
		Assert.NotNull(GameObject.FindGameObjectWithTag("Toolbar_T"));
		Assert.False(Room.Get("OpCollider").activeSelf);
		Assert.True(Room.ToolB.RightBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);

		Room.Tap("Gomi");
		// After tapping the bags and waiting 0.6 s, GomiBox0 responds; tapped before this, it
		// shows no text, as the second test checks.
		Room.Run(0.6f);
		Room.Tap("GomiBox0");
		Assert.True(Room.View("GomiBoxUp").activeSelf);
		Assert.Equal(113, Room.ToolB.OldTextNo);
		// Text 113 shows without its close button, and arrow 0 appears.
		Assert.False(Room.ToolB.TextCloseBtn.activeSelf);
		Assert.True(Arrow(0));

		var icon = Room.Get("ActionIconBox");
		Room.Button(icon, Open);
		// Opening the action bar swaps arrow 0 for arrow 1. SlidInEnd is sent by hand after 0.4 s,
		// and the icon's collider is then off.
		Room.Run(0.4f);
		Assert.True(!Arrow(0) && Arrow(1));
		Room.Get("ActionSelectBtns").SendMessage("SlidInEnd");
		Assert.False(icon.GetComponent<Collider2D>().enabled);
		// Btn0 is refused (Room.Button gives false) and Btn1 is accepted. Btn1 turns Btn0's
		// collider and the icon back on and hides arrow 1.
		Assert.False(Room.Button(Room.Get("Btn0"), () => Room.UI.ActionSelectBtnPush("Btn0")));
		Assert.True(Room.Button(Room.Get("Btn1"), () => { Room.UI.ActionSelectBtnPush("Btn1"); gm.ActionSelectBtnPush(); }));
		Assert.True(Room.Get("Btn0").GetComponent<Collider2D>().enabled && icon.GetComponent<Collider2D>().enabled);
		Assert.False(Arrow(1));
		// The bar is closed with the icon and SlidOutEnd before the box is tapped with action 1.
		Room.Button(icon, Open);
		Room.Run(0.5f);
		Room.Get("ActionSelectBtns").SendMessage("SlidOutEnd");

		// With action 1 chosen, the box is cut: text 114, the second box and its close-up appear
		// with arrow 2, and the first box goes.
		Room.Tap("GomiBoxUp0");
		Assert.Equal(114, Room.ToolB.OldTextNo);
		Assert.True(Room.Get("GomiBoxUp1").activeSelf && Room.Get("GomiBox1").activeSelf && Arrow(2));
		Assert.False(Room.Get("GomiBox0").activeSelf);
		Room.Tap("GomiBoxUp1");
		Assert.Equal("item_gomibukuro_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.True(Room.View("item_gomibukuro_s").activeSelf);
		Stage.Shown(115, 0);
		Stage.Clear(1);
	}

	[Fact]
	public void BoxWaitsForTheBagsAndOnlyTheHeroCutsIt()
	{
		Stage.Intro<GM_St1>(1, Scene, 112);
		gm = (GM_St1)Room.GM;
		Room.Tap("GomiBox0");
		Assert.False(Room.TextShown);
		Room.Tap("Neet");
		Stage.Shown(111, 3);

		Room.Tap("Gomi");
		Room.Run(0.6f);
		Room.Tap("GomiBox0");
		Room.Tap("GomiBoxUp0");
		// Choosing action 1 and then pressing Btn2 leaves the box uncut: it still shows 113, and
		// GomiBox0 stays.
		Stage.Pick(1, Open, gm.ActionSelectBtnPush);
		Room.Button(Room.Get("Btn2"), () => Room.UI.ActionSelectBtnPush("Btn2"));
		Room.Tap("GomiBoxUp0");
		Assert.Equal(113, Room.ToolB.OldTextNo);
		Assert.False(Room.Get("GomiBoxUp1").activeSelf);
		Assert.True(Room.Get("GomiBox0").activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}
}
