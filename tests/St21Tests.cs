/*
 * Drives stage 21 through the GM_St21 scene: a memo behind the bath outlet cover, a pen on the TV
 * board, and a four-digit lock on the bed shelf with a hole for the pen, guarding the iron. Load
 * runs the intro and collects the memo and pen that both tests need. Keys and Opened are shared
 * steps. The tests show that the memo needs the pen to show its code, and that the shelf needs
 * both the pen in the hole and the right code, in either order.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class St21Tests
{

	static void Scene(GM_Base g)
	{
		var item = new[] { Room.Gimmick("Item0", "BathOutletUp"), Room.Gimmick("Item1", "TvBoardUp"), Room.Gimmick("Item2", "BedShelfUp"), Room.Gimmick("Item3", "BedShelfUp") };
		// Items 0, 2 and 3 start hidden and untappable; only Item1 is visible.
		foreach(var i in new[] { 0, 2, 3 }) item[i].GetComponent<SpriteRenderer>().enabled = item[i].GetComponent<Collider2D>().enabled = false;
		Room.Stage("PCOpen");
		foreach(var v in new[] { "item_st21_pen_s", "item_st21_memo1_s", "item_iron_s" }) Room.ItemView(v);
		// Each of the four keys gets its own set of digit sprites.
		g.Set("Shine", Stage.Objs<Animation>("Shine", 3)).Set("Item", Array.ConvertAll(item, i => i.GetComponent<SpriteRenderer>()))
			.Set("Memo", Room.ItemGimmick("Memo", "item_st21_memo0_s")).Set("MemoHint", Room.Obj("MemoHint", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>())
			.Set("Hole", Room.Gimmick("Hole", "BedShelfUp")).Set("TenkeyNo", Stage.Objs<SpriteRenderer>("TenkeyNo", 4))
			.Set("TenkeyBtn", Enumerable.Range(0, 4).Select(i => Room.Gimmick("TenkeyBtn" + i, "BedShelfUp")).ToArray())
			.Set("TenkeySprite0", Stage.Digits()).Set("TenkeySprite1", Stage.Digits()).Set("TenkeySprite2", Stage.Digits()).Set("TenkeySprite3", Stage.Digits());
	}

	/// <summary>Intro, the memo behind the bath outlet cover and the pen on the TV board.</summary>
	static void Load()
	{
		Assert.Equal(new[] { 250, 251 }, Stage.Intro<GM_St21>(21, Scene, 251));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
		// Item0 cannot be taken until the outlet cover is tapped.
		Room.Tap("BathOutlet");
		Room.Tap("Item0");
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Room.Tap("BathOutletCover");
		Room.Tap("Item0");
		Stage.Shown(252, 1);
		Room.Tap("TvBoard");
		Room.Tap("Item1");
		Assert.Equal("item_st21_pen_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(254, 0);
	}

	/// <summary>
	/// Taps key k code[k] times for all four keys, so code must have at least four entries.
	/// </summary>
	static void Keys(params int[] code) { for(int k = 0; k < 4; k++) for(int i = 0; i < code[k]; i++) Room.Tap("TenkeyBtn" + k); }

	static void Opened()
	{
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		// Checks that the shelf is open: the hole and the pen in it are gone, the shelf shows open
		// and Item3 can be tapped.
		Assert.False(Room.Get("Hole").activeSelf || Room.Get("Item2").GetComponent<SpriteRenderer>().enabled);
		Assert.True(Room.Get("BedShlefBottomOpen").activeSelf && Room.Get("Item3").GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void PenWritesTheMemoCodeAndPenInTheHoleOpensTheShelfForTheIron()
	{
		Load();
		// Tapping slot 0 twice opens the memo. With the pen in slot 1 selected, tapping the memo
		// writes on it: after 0.6 s the hint is opaque and the slot shows memo1.
		Room.Slot(0);
		Room.Slot(0);
		Assert.True(Room.View("item_st21_memo0_s").activeSelf);
		Room.Slot(1);
		Room.Tap("Memo");
		Room.Run(0.6f);
		Assert.Equal(1f, Room.Get("MemoHint").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal("item_st21_memo1_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(253, 2);

		Room.Tap("BedShelf");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		// No slot is selected again after the memo, so tapping the hole here puts the pen in and
		// empties slot 1.
		Keys(1, 3, 4, 2);
		Room.Tap("Hole");
		Assert.False(Room.ToolT.ItemBox[1].enabled);
		Opened();
		Room.Tap("Item3");
		Assert.Equal("item_iron_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(256, 1);
		Stage.Clear(21);
	}

	[Fact]
	public void HoleNeedsThePenAndTheCodeInEitherOrder()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(250, 3);
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Memo");
		// Without the pen selected, tapping the memo leaves it as memo0.
		Room.Run(0.6f);
		Assert.Equal("item_st21_memo0_s", Room.ToolT.ItemBox[0].spriteName);
		Room.Slot(0);

		Room.Tap("BedShelf");
		Room.Tap("Hole");
		// Without the pen the hole replies 255, and the right code alone leaves Item3 shut.
		Assert.Equal(255, Room.ToolB.OldTextNo);
		Keys(1, 3, 4, 2);
		Room.Run(0.6f);
		Assert.False(Room.Get("Item3").GetComponent<Collider2D>().enabled);
		// One extra tap on key 3 spoils the code before the pen goes in. The pen then shows in the
		// hole and the hole stops responding, yet the shelf stays shut.
		Room.Tap("TenkeyBtn3");
		Room.Slot(1);
		Room.Tap("Hole");
		Assert.True(Room.Get("Item2").GetComponent<SpriteRenderer>().enabled);
		Assert.False(Room.ToolT.ItemBox[1].enabled || Room.Get("Hole").GetComponent<Collider2D>().enabled);
		// The pen can be taken back out of the hole and put in again.
		Room.Tap("Item2");
		Assert.Equal("item_st21_pen_s", Room.ToolT.ItemBox[1].spriteName);
		Room.Slot(1);
		Room.Tap("Hole");
		Assert.False(Room.Get("Item3").GetComponent<Collider2D>().enabled);
		// Nine more taps on key 3 bring its count to 12, which opens the lock just as 2 did, so
		// the digits come back round after ten taps.
		Keys(0, 0, 0, 9);
		Opened();
		Room.Dismiss();
		Room.Tap("BedShelf");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
