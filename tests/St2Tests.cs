/*
 * Plays stage 2. Scene creates the bed floor, two untouchable items and the dust views, and Load
 * checks intro 116 and 117. The first test lifts the bed after Stage.Pick(2), takes the dust and
 * the feather, and merges them. The second checks that the bed refuses before a pick and after
 * Stage.Pick(0), and that a merge needs the other item selected.
 */
using UnityEngine;
using Xunit;

public class St2Tests
{
	static void Scene(GM_Base g)
	{
		Room.Stage("BedBottom", "BedBottomUp");
		var items = new[] { Room.Gimmick("Item0", "BedBottomUp"), Room.Gimmick("Item1", "EntranceBoxShoesUp") };
		// Item0 becomes reachable once BedFloor is lifted, and Item1 once the shoe-box cover
		// opens.
		foreach(var i in items) i.GetComponent<Collider2D>().enabled = false;
		Room.ItemGimmick("Hokori", "item_hokori_s");
		Room.ItemGimmick("HokoriFeather", "item_hokori_feather_s");
		Room.ItemView("item_hokoritori_s");
		g.Set("Shine", new[] { Room.Obj("Shine0", null, typeof(Animation)).GetComponent<Animation>(), Room.Obj("Shine1", null, typeof(Animation)).GetComponent<Animation>() })
			.Set("Item", new[] { items[0].GetComponent<SpriteRenderer>(), items[1].GetComponent<SpriteRenderer>() })
			.Set("BedFloor", Room.Gimmick("BedFloor", "BedBottomUp"));
	}

	static void Load()
	{
		Assert.Equal(new[] { 116, 117 }, Stage.Intro<GM_St2>(2, Scene, 117));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.LeftBtn.GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void WarriorLiftsTheBedAndDustJoinsTheFeather()
	{
		Load();
		Room.Tap("BedBottom");
		Stage.Shown(118, 2);
		Room.Tap("BedBottom");
		// The first BedBottom tap only shows text 118. BedFloor hides only after Stage.Pick(2).
		Stage.Pick(2);
		Room.Tap("BedFloor");
		Assert.False(Room.Get("BedFloor").activeSelf);
		Room.Tap("Item0");
		Assert.Equal("item_hokori_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(119, 1);

		Room.Tap("EntranceBoxShoes");
		Room.Tap("BoxShoesCover0");
		Room.Tap("Item1");
		Assert.False(Room.Get("Item1").activeSelf);
		Stage.Shown(120, 1);

		Room.Slot(0);
		Room.Slot(0);
		Assert.True(Room.View("item_hokori_s").activeSelf);
		Room.Slot(1);
		// Tapping the dust in its view with slot 1 selected leaves the merged item in slot 0 and
		// empties slot 1.
		Room.Tap("Hokori");
		Assert.Equal("item_hokoritori_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.False(Room.ToolT.ItemBox[1].enabled);
		Stage.Shown(121, 0);
		Stage.Clear(2);
	}

	[Fact]
	public void BedNeedsTheWarriorAndDustNeedsTheFeatherSelected()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(116, 3);
		Room.Tap("BedBottom");
		Room.Tap("Item0");
		Room.Tap("BedFloor");
		Assert.True(Room.Get("BedFloor").activeSelf);
		Stage.Pick(0);
		Room.Tap("BedFloor");
		Assert.True(Room.Get("BedFloor").activeSelf);
		Room.Button(Room.Get("Btn2"), () => Room.UI.ActionSelectBtnPush("Btn2"));
		Room.Tap("BedFloor");
		Room.Tap("Item0");
		Stage.Shown(119, 1);
		Room.Tap("BedBottom");
		// Once its item is taken, BedBottom shows no text.
		Assert.False(Room.TextShown);

		Room.Tap("EntranceBoxShoes");
		Room.Tap("Item1");
		Assert.True(Room.Get("Item1").activeSelf);
		Room.Tap("BoxShoesCover0");
		Room.Tap("Item1");
		Stage.Shown(120, 1);
		Room.Slot(1);
		Room.Slot(1);
		Room.Tap("HokoriFeather");
		Assert.Equal("item_hokori_feather_s", Room.ToolT.ItemBox[1].spriteName);
		Room.Slot(0);
		Room.Tap("HokoriFeather");
		Assert.Equal("item_hokoritori_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.Empty(EngineHost.Exceptions);
	}
}
