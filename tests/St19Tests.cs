/*
 * Drives stage 19 through the GM_St19 scene: a start button for the bath monitor, a hero who walks
 * on the monitor, and a three-colour keypad on the entrance post. Scene builds the monitor's RPG
 * view with Brave at the origin, the keys with their number sprites, and the hidden envelope. The
 * first test reads the walk's end point and opens the post. The second checks the monitor before
 * the button is fitted, replaying the walk, and the keys coming back round.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class St19Tests
{
	// The monitor with its missing start button and the hero's walk, the post's colour keypad, the panel and the button.
	static void Scene(GM_Base g)
	{
		Room.Stage("PCOpen");
		var rpg = Room.Obj("RPG", Room.View("BathMonitorUp").transform);
		var keys = new GameObject[3];
		var nos = new SpriteRenderer[3];
		for(int i = 0; i < 3; i++)
		{
			keys[i] = Room.Gimmick("TenkeyBtn" + i, "EntrancePostUp");
			// Each key gets a TenkeyNo sprite beside it, under EntrancePostUp.
			nos[i] = Room.Obj("TenkeyNo" + i, Room.View("EntrancePostUp").transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		}
		var brave = Room.Obj("Brave", rpg.transform, typeof(SpriteRenderer));
		// Brave starts at the origin, which the replay test compares against.
		brave.transform.localPosition = Vector3.zero;
		var huto = Room.Obj("Huto", Room.View("EntrancePostUp").transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		huto.enabled = false;
		Room.ItemView("item_st19_panal_s");
		Room.ItemView("item_st19_startbtn_s");
		// MonitorBtn starts hidden; DummyMonitorBtn is what the player taps to fit the start
		// button.
		g.Set("Shine", Stage.Shines(2)).Set("Item", new[] { Room.Gimmick("Item0", "TvShelfUp"), Room.Gimmick("Item1", "KitchenShelf1Up") }
			.Select(i => i.GetComponent<SpriteRenderer>()).ToArray()).Set("DummyItem0", Room.Obj("DummyItem0", Room.View("TvShelfUp").transform))
			.Set("DummyMonitorBtn", Room.Gimmick("DummyMonitorBtn", "BathMonitorUp")).Set("MonitorBtn", Stage.Off(Room.Gimmick("MonitorBtn", "BathMonitorUp")))
			.Set("RPG", rpg).Set("Brave", brave.GetComponent<SpriteRenderer>())
			.Set("TenkeyBtn", keys).Set("TenkeyNo", nos).Set("Huto", huto);
	}

	static void Load()
	{
		Assert.Equal(new[] { 239, 240 }, Stage.Intro<GM_St19>(19, Scene, 240));
		Assert.True(Room.ToolB.RightBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
	}

	static void StartBtn()
	{
		Room.Tap("KitchenShelf1");
		Room.Tap("Item1");
		Assert.Equal("item_st19_startbtn_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(242, 2);
	}

	// Sets the start button into the monitor.
	static void Monitor()
	{
		Room.Slot(0);
		Room.Tap("BathMonitor");
		Room.Tap("DummyMonitorBtn");
		// The start button leaves slot 0 at once, and text 134 shows after 0.3 s.
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Room.Run(0.3f);
		Assert.Equal(134, Room.ToolB.OldTextNo);
	}

	/// <summary>
	/// Taps MonitorBtn, lets the given time pass and returns Brave's local position.
	/// </summary>
	static Vector3 Walk(float seconds)
	{
		Room.Tap("MonitorBtn");
		Room.Run(seconds);
		return Room.Get("Brave").transform.localPosition;
	}

	/// <summary>
	/// Taps key i taps[i] times, going through the keys in order.
	/// </summary>
	static void Keys(params int[] taps) { for(int i = 0; i < taps.Length; i++) for(int n = 0; n < taps[i]; n++) Room.Tap("TenkeyBtn" + i); }

	[Fact]
	public void TheHerosWalkGivesTheColoursThatOpenThePost()
	{
		Load();
		StartBtn();
		Monitor();
		var end = Walk(7);
		// After 7 s the hero stands at (2.92, -2), and the monitor button can be tapped again.
		Assert.Equal(2.92f, end.x, 3);
		Assert.Equal(-2f, end.y, 3);
		Assert.True(Room.Get("MonitorBtn").GetComponent<Collider2D>().enabled);
		Room.Dismiss();
		Room.Tap("TvShelf");
		Room.Tap("Item0");
		Assert.False(Room.Get("DummyItem0").activeSelf);
		Stage.Shown(241, 1);
		Room.Tap("EntrancePost");
		// One, five and four taps on keys 0–2 open the post, with key 1 turning red.
		Keys(1, 5, 4);
		Assert.Equal(new Color(1, 0, 0, 1), Room.Get("TenkeyNo1").GetComponent<SpriteRenderer>().color);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Assert.False(Room.Get("PostCover").activeSelf);
		Assert.True(Room.Get("Huto").GetComponent<SpriteRenderer>().enabled);
		Stage.Shown(243, 0);
		Stage.Clear(19);
	}

	[Fact]
	public void MonitorWantsTheButtonWalkReplaysAndHintsFollowTheStage()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(239, 3);
		Stage.Shown(240, 3);
		StartBtn();
		Room.Tap("BathMonitor");
		// Before the button is fitted, the monitor replies 75–77, and tapping the empty socket
		// does not show MonitorBtn.
		Assert.InRange(Room.ToolB.OldTextNo, 75, 77);
		Room.Tap("DummyMonitorBtn");
		Assert.False(Room.Get("MonitorBtn").GetComponent<SpriteRenderer>().enabled);
		Room.Dismiss();
		Monitor();
		var end = Walk(7);
		// A new walk starts from the origin: after 0.9 s the hero has not moved, and a full 7 s
		// walk ends where the first one did.
		Assert.Equal(Vector3.zero, Walk(0.9f));
		Assert.Equal(end, Walk(7));
		Room.Dismiss();
		Room.Tap("BathMonitor");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Room.Dismiss();

		Room.Tap("EntrancePost");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		// Seven taps return key 0 to its start: the 1, 5, 4 that follows makes eight taps on key 0
		// and still opens the post.
		Keys(7);
		Assert.Equal(new Color(1, 1, 1, 1), Room.Get("TenkeyNo0").GetComponent<SpriteRenderer>().color);
		Keys(1, 5, 4);
		Room.Run(0.6f);
		Room.Dismiss();
		Room.Tap("EntrancePost");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
