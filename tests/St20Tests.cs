/*
 * Drives stage 20 through the GM_St20 scene: a clock with three hand buttons, a hint on the bath
 * monitor, and a four-digit lock on the bed shelf hiding the suit. Scene builds the hands, the
 * keys with their digit sprites, the transparent clock answer and the hidden monitor hint. Taps
 * and Lock are shared steps. The tests set the clock, read the hint and open the lock, then check
 * that the hands and digits come back round and the hints change once solved.
 */
using UnityEngine;
using Xunit;

public class St20Tests
{
	// The clock's three hands, the monitor's hint, the bed shelf's four-digit lock and the suit behind it.
	static void Scene(GM_Base g)
	{
		Room.Stage("PCOpen");
		Room.Stage("Clock", "ClockUp");
		var clock = Room.View("ClockUp").transform;
		var hands = new GameObject[6];
		// Six Needle objects are made, although only three buttons turn them.
		for(int i = 0; i < 6; i++) hands[i] = Room.Obj("Needle" + i, clock);
		var btns = new SpriteRenderer[3];
		for(int i = 0; i < 3; i++) btns[i] = Room.Gimmick("NeedleBtn" + i, "ClockUp").GetComponent<SpriteRenderer>();
		var keys = new GameObject[4];
		var nos = new SpriteRenderer[4];
		for(int i = 0; i < 4; i++)
		{
			keys[i] = Room.Gimmick("TenkeyBtn" + i, "BedShelfUp");
			nos[i] = Room.Obj("TenkeyNo" + i, keys[i].transform.parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		}
		var digits = new Sprite[8];
		for(int i = 0; i < 8; i++) digits[i] = new Sprite("no" + i);
		var answer = Room.Obj("ClockAnswer", clock, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		// ClockAnswer starts fully transparent and is opaque once the clock is set.
		answer.color = new Color(1, 1, 1, 0);
		var hint = Room.Obj("MonitorHint", Room.View("BathMonitorUp").transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		hint.enabled = false;
		Room.ItemView("item_suit_s");
		var shine = Stage.Shines(3);
		// The third shine starts inactive.
		shine[2].gameObject.SetActive(false);
		g.Set("Shine", shine).Set("Item", new[] { Stage.Off(Room.Gimmick("Item0", "BedShelfUp")) }).Set("MonitorHint", hint)
			.Set("Needle", hands).Set("NeedleBtn", btns).Set("TenkeyBtn", keys).Set("TenkeyNo", nos).Set("ClockAnswer", answer).Set("TenkeySprite", digits);
	}

	static void Load()
	{
		Assert.Equal(new[] { 244, 245 }, Stage.Intro<GM_St20>(20, Scene, 245));
		Assert.True(Room.ToolB.RightBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
	}

	/// <summary>
	/// Taps the button at key + i taps[i] times, for each i in turn.
	/// </summary>
	static void Taps(string key, params int[] taps) { for(int i = 0; i < taps.Length; i++) for(int n = 0; n < taps[i]; n++) Room.Tap(key + i); }

	static void Lock()
	{
		// The lock opens at 3, 5, 1, 7 taps on keys 0–3.
		Taps("TenkeyBtn", 3, 5, 1, 7);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
	}

	[Fact]
	public void SettingTheClockLightsTheMonitorWhoseCodeOpensTheShelf()
	{
		Load();
		Room.Tap("PCOpen");
		Assert.False(Room.Get("Shine0").activeSelf);
		Stage.Shown(246, 2);
		Room.Tap("Clock");
		// Nine, six and three taps on the three hand buttons set the clock. Needle3 then sits at
		// 180 degrees and ClockAnswer turns opaque.
		Taps("NeedleBtn", 9, 6, 3);
		Assert.Equal(180f, Room.Get("Needle3").transform.localRotation.eulerAngles.z);
		Stage.Shown(248, 2);
		Assert.Equal(1f, Room.Get("ClockAnswer").GetComponent<SpriteRenderer>().color.a);
		Room.Tap("BathMonitor");
		// Opening the monitor after the clock is set hides Shine2 and shows text 247.
		Assert.False(Room.Get("Shine2").activeSelf);
		Stage.Shown(247, 1);
		Room.Tap("BedShelf");
		Lock();
		Assert.Equal("no7", Room.Get("TenkeyNo3").GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(Room.Get("BedShlefBottomOpen").activeSelf);
		Room.Tap("Item0");
		Assert.Equal("item_suit_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(249, 0);
		Stage.Clear(20);
	}

	[Fact]
	public void HandsAndDigitsWrapAndHintsChangeOnceSolved()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(245, 3);
		Assert.False(Room.TextShown);
		Room.Tap("BathMonitor");
		Assert.InRange(Room.ToolB.OldTextNo, 75, 77);
		Room.Dismiss();
		Room.Tap("Clock");
		Assert.InRange(Room.ToolB.OldTextNo, 21, 23);
		// Twelve taps on button 0 leave Needle0 at 90 degrees. The nine-six-three taps after them
		// still solve the clock, so twelve taps bring that hand back round.
		Taps("NeedleBtn", 12);
		Assert.Equal(90f, Room.Get("Needle0").transform.localRotation.eulerAngles.z);
		Taps("NeedleBtn", 9, 6, 3);
		Stage.Shown(248, 2);
		Room.Tap("Clock");
		// Once solved, the clock repeats 248 instead of its 21–23 reply.
		Assert.Equal(248, Room.ToolB.OldTextNo);
		Room.Dismiss();

		Room.Tap("BedShelf");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		// Eight taps bring digit 0 back to no0, and the three more taps from Lock still open the
		// lock.
		Taps("TenkeyBtn", 8);
		Assert.Equal("no0", Room.Get("TenkeyNo0").GetComponent<SpriteRenderer>().sprite.name);
		Lock();
		Room.Dismiss();
		Room.Tap("BedShelf");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
