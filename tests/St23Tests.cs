/*
 * Plays stage 23. Scene creates three items, six box-item pieces and the shelf keypad. Load takes
 * the box item from behind both shoe-box covers into slot 0. The first test opens the box item
 * with the cloth and then after Stage.Pick(0), dials 0825 on the shelf and collects the kit. The
 * second checks that the box ignores taps without the cloth and that the shelf ignores a partial
 * code.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class St23Tests
{
	static void Scene(GM_Base g)
	{
		Room.Stage("PCOpen");
		var item = new[] { Room.Gimmick("Item0", "EntranceBoxShoesUp"), Room.Gimmick("Item1", "KashitsukiUp"), Room.Gimmick("Item2", "TvShelfUp") };
		// Item0 starts untouchable, so Load's tap after the first cover leaves slot 0 empty, and
		// only after the second cover does it give the box.
		item[0].GetComponent<Collider2D>().enabled = false;
		// Item2 is hidden and untouchable until the shelf opens, and the second test checks it
		// stays so at 0824.
		item[2].GetComponent<SpriteRenderer>().enabled = item[2].GetComponent<Collider2D>().enabled = false;
		var box = new[] { Room.ItemGimmick("Box0", "item_st23box0_s"), Room.ItemGimmick("Box1", "item_st23box0_s"), Room.Obj("Box2", Room.ItemView("item_st23box0_s").transform, typeof(SpriteRenderer)),
			Room.ItemGimmick("Box3", "item_st23box1_s"), Room.ItemGimmick("Box4", "item_st23box1_s"), Room.Obj("Box5", Room.ItemView("item_st23box1_s").transform, typeof(SpriteRenderer)) };
		// Only Box0 and Box3 start active, and the other four pieces are revealed by play.
		foreach(var i in new[] { 1, 2, 4, 5 }) box[i].SetActive(false);
		foreach(var v in new[] { "item_cloth_s", "item_st23box2_s", "item_maketool_s" }) Room.ItemView(v);
		g.Set("Shine", Stage.Objs<Animation>("Shine", 3)).Set("Item", item.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("BoxObj", box.Select(b => b.GetComponent<SpriteRenderer>()).ToArray())
			.Set("TenkeyBtn", Enumerable.Range(0, 4).Select(i => Room.Gimmick("TenkeyBtn" + i, "TvShelfUp")).ToArray())
			.Set("TenkeyNo", Stage.Objs<SpriteRenderer>("TenkeyNo", 4)).Set("TenkeySprite", Stage.Digits());
	}

	/// <summary>Intro, the shoe box covers and the box item behind them (slot 0).</summary>
	static void Load()
	{
		Assert.Equal(new[] { 264 }, Stage.Intro<GM_St23>(23, Scene, 264));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
		Room.Tap("EntranceBoxShoes");
		Room.Tap("BoxShoesCover0");
		Room.Tap("Item0");
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Room.Tap("BoxShoesCover1");
		Room.Tap("Item0");
		Stage.Shown(265, 0);
	}

	/// <summary>
	/// Two taps on a slot open its view; the given text must be the one shown.
	/// </summary>
	static void Look(int slot, int text) { Room.Slot(slot); Room.Slot(slot); Assert.True(Room.TextShown); Assert.Equal(text, Room.ToolB.OldTextNo); }
	static void Keys(params int[] code) { for(int k = 0; k < 4; k++) for(int i = 0; i < code[k]; i++) Room.Tap("TenkeyBtn" + k); }

	[Fact]
	public void ClothAndMagicOpenTheBoxAndTheCodeOpensTheShelfForTheKit()
	{
		Load();
		Room.Tap("Kashitsuki");
		Room.Tap("Item1");
		Stage.Shown(269, 0);
		Look(0, 265);
		Room.Tap("Box0");
		// With slot 1 selected, Box1 takes the cloth. After 1.1 s slot 0 holds the next box and
		// slot 1 is empty.
		Room.Slot(1);
		Room.Tap("Box1");
		Room.Run(1.1f);
		Assert.Equal("item_st23box1_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.False(Room.ToolT.ItemBox[1].enabled);
		Stage.Shown(267, 1);

		Look(0, 267);
		Room.Tap("Box3");
		Room.Tap("Box4");
		Assert.True(Room.Get("Box3").activeSelf);
		// Box3 and Box4 do nothing until Stage.Pick(0). Box3 then finishes, Box5 fades fully in
		// and slot 0 changes again.
		Stage.Pick(0);
		Room.Tap("Box3");
		Room.Run(1.1f);
		Assert.Equal(1f, Room.Get("Box5").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal("item_st23box2_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(268, 1);

		Room.Tap("TvShelf");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		// Wheels 0..3 tapped 0, 8, 2 and 5 times give 0825.
		Keys(0, 8, 2, 5);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Assert.True(Room.Get("TvShlefBottomOpen").activeSelf);
		Room.Tap("Item2");
		Assert.Equal("item_maketool_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(270, 1);
		Stage.Clear(23);
	}

	[Fact]
	public void BoxOpensOnlyWithTheClothSelectedAndTheShelfOnlyWithTheCode()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(264, 3);
		Look(0, 265);
		Room.Tap("Box0");
		Room.Tap("Box1");
		// Without the cloth selected, Box1 stays hidden and slot 0 keeps the first box.
		Assert.True(Room.Get("Box0").activeSelf && !Room.Get("Box1").activeSelf);
		Room.Tap("Box0");
		Stage.Shown(265, 0);
		Assert.True(Room.Get("Box0").activeSelf && !Room.Get("Box1").activeSelf);
		Assert.Equal("item_st23box0_s", Room.ToolT.ItemBox[0].spriteName);

		Room.Tap("TvShelf");
		Keys(0, 8, 2, 4);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Assert.False(Room.Get("Item2").GetComponent<Collider2D>().enabled);
		// One more tap on wheel 3 turns 0824 into 0825, so earlier taps are kept.
		Keys(0, 0, 0, 1);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Room.Dismiss();
		Room.Tap("TvShelf");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
