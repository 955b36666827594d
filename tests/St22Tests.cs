/*
 * Drives stage 22 from its intro to the shoes. Scene builds the room objects and hands them to the
 * game manager. Load plays the intro, then picks up the stick and extends it. The first test
 * follows the stick through the shelf and the four-wheel code box. The second checks that the
 * shelf refuses a stick that is not selected or is retracted, and that the box opens only on the
 * full code.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class St22Tests
{
	/// <summary>
	/// Returns the object it deactivates, so it can be used inline while building.
	/// </summary>
	static GameObject Off(GameObject o) { o.SetActive(false); return o; }

	// The shelf itself is out of reach (collider off): the stick reaches it through st22EntranceShelf.
	static void Scene(GM_Base g)
	{
		Room.Stage("PCOpen");
		Room.Stage("st22EntranceShelf");
		Room.Stage("BoxTenkey", "BoxTenkeyUp");
		var shelf = Room.Get("EntranceShelf");
		shelf.GetComponent<Collider2D>().enabled = false;
		// TenkeyOpen starts inactive under the box view, and Item2 is moved under it, so the shoes
		// stay hidden until the box opens.
		var open = Off(Room.Obj("TenkeyOpen", Room.View("BoxTenkeyUp").transform));
		var item2 = Room.Gimmick("Item2", "BoxTenkeyUp");
		item2.transform.parent = open.transform;
		g.Set("Shine", Stage.Objs<Animation>("Shine", 1)).Set("EntranceShelf", shelf)
			.Set("Item", new[] { Room.Stage("Item0"), Room.Gimmick("Item1", "EntranceShelfUp"), item2 }.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("RodObj", new[] { Room.ItemGimmick("Rod0", "item_rod_s"), Off(Room.ItemGimmick("Rod1", "item_rod_s")) })
			.Set("ShoushuObj", new[] { Room.ItemGimmick("Shoushu0", "item_shoushu_s"), Off(Room.Obj("Shoushu1", Room.ItemView("item_shoushu_s").transform)) })
			.Set("TenkeyBase", Room.Obj("TenkeyBase", Room.View("BoxTenkeyUp").transform)).Set("TenkeyOpen", open)
			.Set("TenkeyBtn", Enumerable.Range(0, 4).Select(i => Room.Gimmick("TenkeyBtn" + i, "BoxTenkeyUp")).ToArray())
			.Set("TenkeyNo", Stage.Objs<SpriteRenderer>("TenkeyNo", 4)).Set("TenkeySprite", Stage.Digits());
		Room.ItemView("item_shoes_s");
	}

	/// <summary>Intro, then the stick from the floor (slot 0), looked at and extended.</summary>
	static void Load()
	{
		Assert.Equal(new[] { 257, 258 }, Stage.Intro<GM_St22>(22, Scene, 258));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
		Room.Tap("Item0");
		Assert.Equal("item_rod_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(259, 2);
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Rod0");
		Assert.True(Room.Get("Rod1").activeSelf);
		Room.Button(Room.Get("UpItemCloseBtn"), Room.UI.GimmicItemUnDisp);
	}

	/// <summary>
	/// Taps button k code[k] times for k 0..3, so code must hold at least four counts. Presses add
	/// to the wheels' current values rather than setting them, as the second test relies on.
	/// </summary>
	static void Keys(params int[] code) { for(int k = 0; k < 4; k++) for(int i = 0; i < code[k]; i++) Room.Tap("TenkeyBtn" + k); }

	[Fact]
	public void ExtendedStickReachesTheBroomWhoseCodeOpensTheShoeBox()
	{
		Load();
		Room.Slot(0);
		Room.Tap("st22EntranceShelf");
		Assert.True(Room.View("EntranceShelfUp").activeSelf);
		Assert.Equal(260, Room.ToolB.OldTextNo);
		Room.Tap("Item1");
		Assert.Equal("item_shoushu_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.True(Room.View("item_shoushu_s").activeSelf);
		Room.Tap("Shoushu0");
		Assert.True(Room.Get("Shoushu1").activeSelf);
		Stage.Shown(261, 2);
		Assert.True(Room.Get("Shoushu0").activeSelf);
		Room.Slot(0);
		Room.Slot(0);
		Stage.Shown(260, 1);

		Room.Tap("BoxTenkey");
		Assert.Equal(262, Room.ToolB.OldTextNo);
		Keys(5, 1, 4, 6);
		// An opening shows one of 131..133. After the 0.6 s run the keypad base is gone.
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBase").activeSelf);
		Room.Tap("Item2");
		Assert.Equal("item_shoes_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(263, 1);
		Stage.Clear(22);
	}

	[Fact]
	public void ShelfNeedsTheStickSelectedAndExtendedAndTheBoxItsCode()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(257, 3);
		Room.Tap("st22EntranceShelf");
		// With the stick not selected, the shelf answers with one of 45..47 and its close-up stays
		// shut.
		Assert.InRange(Room.ToolB.OldTextNo, 45, 47);
		Assert.False(Room.View("EntranceShelfUp").activeSelf);
		Room.Dismiss();
		Room.Slot(0);
		Room.Slot(0);
		// Tapping the extended end retracts it, so Rod0 returns, Rod1 hides and the shelf refuses
		// again.
		Room.Tap("Rod1");
		Assert.True(Room.Get("Rod0").activeSelf && !Room.Get("Rod1").activeSelf);
		Room.Tap("st22EntranceShelf");
		Assert.InRange(Room.ToolB.OldTextNo, 45, 47);
		Assert.False(Room.View("EntranceShelfUp").activeSelf);
		Room.Dismiss();

		Room.Tap("BoxTenkey");
		// Taps of 5, 1, 4 and 5 leave the box at 262. One more tap on wheel 3 completes 5146 and
		// opens it, so earlier taps are kept.
		Keys(5, 1, 4, 5);
		Assert.Equal(262, Room.ToolB.OldTextNo);
		Keys(0, 0, 0, 1);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Assert.True(Room.Get("TenkeyOpen").activeSelf);
		Room.Dismiss();
		// Once the box is open, tapping it gives an opening text instead of the keypad.
		Room.Tap("BoxTenkey");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
