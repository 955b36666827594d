/*
 * Drives stage 18 through the GM_St18 scene: a PC with three screens (entry, job, form) and a text
 * field over the form. Scene builds the screens, the field and the UI camera anchor. Form walks
 * from the entry screen to the form. Type feeds text straight into the GM's OnAnswerInput. The
 * tests check that the right word clears the stage, and that a wrong word empties the field while
 * the PC remembers the form screen.
 */
using UnityEngine;
using Xunit;

public class St18Tests
{
	// The PC close-up with its three screens (entry, job, form) and the form's text input over it.
	static void Scene(GM_Base g)
	{
		Room.Stage("PCOpen", "PCUp");
		var ev = new[] { typeof(SpriteRenderer), typeof(Collider2D), typeof(GimmicEventBase) };
		var screens = new GameObject[3];
		// Each entry lists the buttons for one screen, separated by commas. Screen 0 gets
		// EntryBtn, screen 1 gets ReturnBtn0 and ApplicationBtn, and screen 2 gets ReturnBtn1 and
		// OkBtn.
		var btns = new[] { "EntryBtn", "ReturnBtn0,ApplicationBtn", "ReturnBtn1,OkBtn" };
		for(int i = 0; i < 3; i++)
		{
			screens[i] = Room.Obj("DisplayObj" + i, Room.View("PCUp").transform);
			foreach(var b in btns[i].Split(',')) Room.Obj(b, screens[i].transform, ev);
			// Only screen 0 starts active.
			screens[i].SetActive(i == 0);
		}
		// The input anchor hangs under the NGUI camera at y 1.5.
		var cam = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<Camera>();
		var pos = Unity.Make("InputTextPos", cam.transform);
		pos.transform.localPosition = new Vector3(0, 1.5f, 0);
		var input = Room.Obj("Inputtext");
		g.Set("Shine", Room.Obj("Shine", null, typeof(Animation)).GetComponent<Animation>()).Set("main_camera", Room.ViewCamera)
			.Set("ui_camera", cam).Set("InputTextPos", pos.transform).Set("DisplayObj", screens).Set("Inputtext", input)
			.Set("UIInputText", Room.Obj("UIInputText", input.transform, typeof(UIInput), typeof(Collider2D)).GetComponent<UIInput>())
			.Set("InputLabel", Room.Obj("InputLabel", input.transform, typeof(UILabel)).GetComponent<UILabel>())
			.Set("ReturnBtn1", Room.Get("ReturnBtn1")).Set("OkBtn", Room.Get("OkBtn"));
		// The input starts hidden; tapping ApplicationBtn shows it.
		input.SetActive(false);
	}

	static void Load()
	{
		Assert.Equal(new[] { 233, 234 }, Stage.Intro<GM_St18>(18, Scene, 234));
		Assert.True(Room.ToolB.RightBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
	}

	// Typing into the field: NGUI updates the input's value and label and hands the text to OnAnswerInput.
	static bool Type(string text)
	{
		var input = Room.Get("UIInputText");
		// Returns Room.Button's result, which the clearing test expects to be true.
		return Room.Button(input, () =>
		{
			Room.Get("InputLabel").GetComponent<UILabel>().text = input.GetComponent<UIInput>().value = text;
			((GM_St18)Room.GM).OnAnswerInput(text);
		});
	}

	static void Form()
	{
		Room.Tap("EntryBtn");
		Assert.Equal(236, Room.ToolB.OldTextNo);
		Room.Tap("ApplicationBtn");
		Assert.True(Room.Get("Inputtext").activeSelf);
		Assert.Equal(237, Room.ToolB.OldTextNo);
	}

	[Fact]
	public void TypingTheAnswerIntoTheFormClears()
	{
		Load();
		Room.Tap("PCOpen");
		Assert.Equal(235, Room.ToolB.OldTextNo);
		Form();
		// The accepted text has a trailing full-width space and a newline, while the rejected text
		// below has a leading ASCII space.
		Assert.True(Type("メール　\n"));
		Room.Tap("OkBtn");
		// OK hides the Shine and disables the field's collider before text 238.
		Assert.False(Room.Get("Shine").activeSelf);
		Assert.False(Room.Get("UIInputText").GetComponent<Collider2D>().enabled);
		Stage.Shown(238, 3);
		Stage.Clear(18);
	}

	[Fact]
	public void WrongWordEmptiesTheFieldAndScreensKeepTheirHints()
	{
		Load();
		// Inputtext is never positioned in Scene, so this checks that after loading it sits at the
		// anchor's y of 1.5.
		Assert.Equal(1.5f, Room.Get("Inputtext").transform.localPosition.y, 3);
		Room.Tap("Neet");
		Stage.Shown(233, 3);
		Stage.Shown(234, 3);
		Room.Tap("PCOpen");
		Room.Tap("EntryBtn");
		Room.Tap("ReturnBtn0");
		Assert.Equal(235, Room.ToolB.OldTextNo);
		Form();
		Type(" メール");
		Room.Tap("OkBtn");
		Assert.Equal(237, Room.ToolB.OldTextNo);
		// A wrong answer empties both the input value and its label and keeps text 237. Pressing
		// OK again on the empty field changes nothing.
		Assert.Equal("", Room.Get("UIInputText").GetComponent<UIInput>().value);
		Assert.Equal("", Room.Get("InputLabel").GetComponent<UILabel>().text);
		Room.Tap("OkBtn");
		Assert.Equal(237, Room.ToolB.OldTextNo);
		// Returning from the form hides the input. If the PC view is left while the form is
		// showing, reopening the PC shows the input again with 237.
		Room.Tap("ReturnBtn1");
		Assert.False(Room.Get("Inputtext").activeSelf);
		Room.Tap("ApplicationBtn");
		Room.Dismiss();
		Assert.False(Room.Get("Inputtext").activeSelf);
		Room.Tap("PCOpen");
		Assert.True(Room.Get("Inputtext").activeSelf);
		Assert.Equal(237, Room.ToolB.OldTextNo);
		Assert.Empty(EngineHost.Exceptions);
	}
}
