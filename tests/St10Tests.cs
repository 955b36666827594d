/*
 * Plays stage 10 through GM_St10. Scene builds the items, two remotes, the TV hint, the four
 * monitor buttons and the small RPG view with its brave sprite, and Load runs the intro. One test
 * follows the solved route from collecting items to walking the brave and opening the fridge. The
 * other covers the locked fridge, a remote used without its battery, a wrong key order, and wrong
 * walks that reset the brave.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class St10Tests
{
	static void Scene(GM_Base g)
	{
		// The three pickup items start hidden and both fridge colliders start off; the second test
		// expects the top one to stay off after a failed walk.
		var items = new[] { Room.Gimmick("Item0", "PCTableUp"), Room.Gimmick("Item1", "TvBoardUp"), Room.Gimmick("Item2", "KitchenReizokoUp") };
		foreach(var i in items) Stage.Off(i);
		foreach(var c in new[] { "ReizokoTop", "ReizokoBottom" }) Room.Get(c).GetComponent<Collider2D>().enabled = false;
		var remote = new[] { Room.ItemGimmick("Rimokon0", "item_rimokon_s"), Room.ItemGimmick("Rimokon1", "item_rimokon_s") };
		// The second remote starts hidden, with the battery parented to it.
		remote[1].SetActive(false);
		Room.Obj("Battery", remote[1].transform, typeof(Collider2D), typeof(GimmicEventBase));
		Room.Stage("TvHint").GetComponent<Collider2D>().enabled = false;
		var rpg = Room.Obj("RPG");
		// The RPG view starts at zero scale; once the right key order is entered the tests expect
		// full scale x = 1.
		rpg.transform.localScale = new Vector3(0, 0, 1);
		var brave = Room.Obj("Brave", rpg.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		// (-1.46, 1.2) is the brave's start; the tests measure its moves and resets from here.
		brave.transform.localPosition = new Vector3(-1.46f, 1.2f, 0);
		g.Set("Shine", Stage.Objs<Animation>("Shine", 3)).Set("Item", items.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("RimokonObj", remote).Set("TvHint", Room.Get("TvHint")).Set("TvHintColloder", Room.Stage("TvHintColloder"))
			.Set("TenkeyBtn", "LTRB".Select(c => Room.Gimmick("MonitorBtn" + c, "BathMonitorUp").GetComponent<SpriteRenderer>()).ToArray())
			.Set("Password", Stage.Objs<SpriteRenderer>("Password", 1)[0]).Set("Open", Stage.Objs<SpriteRenderer>("Open", 1)[0])
			.Set("RPG", rpg).Set("Brave", brave).Set("Excel", Stage.Objs<SpriteRenderer>("Excel", 1)[0]);
	}

	static void Load() { Assert.Equal(new[] { 176, 177 }, Stage.Intro<GM_St10>(10, Scene, 177)); }

	/// <summary>
	/// Taps the monitor button for each letter of order, then runs wait seconds before the next
	/// tap, so a walk move has time to finish.
	/// </summary>
	static void Keys(string order, float wait = 0) { foreach(var c in order) { Room.Tap("MonitorBtn" + c); Room.Run(wait); } }
	static Vector3 Brave { get { return Room.Get("Brave").transform.localPosition; } }

	[Fact]
	public void RemoteShowsTheRouteAndPasswordThenWalkOpensTheFridge()
	{
		Load();
		Room.Tap("PCTable");
		Room.Tap("PCTableClose");
		Room.Tap("Item0");
		Stage.Shown(179, 2);
		Room.Tap("TvBoard");
		Room.Tap("TvBoardBottomClose");
		Room.Tap("Item1");
		Stage.Shown(178, 1);
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Rimokon0");
		Assert.Equal(180, Room.ToolB.OldTextNo);
		Room.Tap("Battery");
		Assert.False(Room.ToolT.ItemBox[1].enabled);
		Stage.Shown(183, 2);
		Room.Slot(0);
		Room.Tap("TvHintColloder");
		Room.Run(0.3f);
		Assert.True(Room.Get("TvHint").GetComponent<Collider2D>().enabled);
		Stage.Shown(181, 0);

		Room.Tap("BathMonitor");
		// BTLL opens the RPG view, which reaches full scale after 0.9 s.
		Keys("BTLL");
		Stage.Said(131, 133);
		Room.Run(0.9f);
		Assert.Equal(1f, Room.Get("RPG").transform.localScale.x);
		// This route takes the brave from x -1.46 to x 1.46, which completes the walk.
		Keys("BBBRBRTRRB", 0.6f);
		Assert.Equal(1.46f, Brave.x, 3);
		Stage.Said(131, 133);
		Room.Run(1.2f);
		Room.Dismiss();
		Room.Tap("KitchenReizoko");
		// After the walk, tapping the fridge shows no text.
		Assert.False(Room.TextShown);
		Room.Tap("ReizokoTop");
		Room.Tap("Item2");
		Assert.Equal("item_sponge_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(182, 0);
		Stage.Clear(10);
	}

	[Fact]
	public void WrongPasswordOrRouteStartsOverAndTheRemoteNeedsItsBattery()
	{
		Load();
		Room.Tap("KitchenReizoko");
		Stage.Said(184, 186);
		Room.Dismiss();
		Room.Tap("PCTable");
		Room.Tap("PCTableClose");
		Room.Tap("Item0");
		Room.Slot(0);
		Room.Tap("TvHintColloder");
		Room.Run(0.3f);
		Assert.False(Room.Get("TvHint").GetComponent<Collider2D>().enabled);
		Room.Slot(0);
		// Without the battery fitted, the remote taps leave Rimokon0 visible.
		Room.Tap("Rimokon0");
		Room.Tap("Rimokon1");
		Assert.True(Room.Get("Rimokon0").activeSelf);
		Stage.Shown(179, 2);

		Room.Tap("BathMonitor");
		Keys("BTLR");
		Stage.Said(128, 130);
		// After a wrong order the next key starts a new entry, so this B plus the TLL below form
		// the correct BTLL.
		Keys("B");
		Stage.Said(134, 134);
		Keys("TLL");
		Room.Run(0.9f);
		Keys("BB");
		Room.Run(0.6f);
		// BB leaves the brave at y 0.7, 0.5 below its start.
		Assert.Equal(0.7f, Brave.y, 3);
		// An L move here is wrong: texts 128 to 130 follow and the brave returns to its start.
		Keys("L", 0.6f);
		Stage.Said(128, 130);
		Room.Run(0.9f);
		Assert.Equal(new Vector3(-1.46f, 1.2f, 0), Brave);
		Stage.Said(134, 134);
		// This is the winning route with its last move T instead of B. It fails, returns the brave
		// to y 1.2 and leaves the fridge locked.
		Keys("BBBRBRTRRT", 0.6f);
		Stage.Said(128, 130);
		Room.Run(0.9f);
		Assert.Equal(1.2f, Brave.y, 3);
		Assert.False(Room.Get("ReizokoTop").GetComponent<Collider2D>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}
}
