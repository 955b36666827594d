using System.Linq;
using UnityEngine;
using Xunit;

public class St9Tests
{
	static void Scene(GM_Base g)
	{
		var items = new[] { Room.Gimmick("Item0", "ToiletShelf1Up"), Room.ItemGimmick("Item1", "item_vinyl_s"), Room.Gimmick("Item2", "ToiletShelf0Up") };
		items[2].GetComponent<Collider2D>().enabled = false;
		g.Set("Shine", Stage.Objs<Animation>("Shine", 2)).Set("Item", items.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("TenkeyBtn", "LCR".Select(c => Room.Gimmick("TenkeyBtn" + c, "ToiletShelf0Up").GetComponent<SpriteRenderer>()).ToArray());
	}

	static void Keys(string order) { foreach(var c in order) Room.Tap("TenkeyBtn" + c); }

	[Fact]
	public void FivePressOrderOpensTheShelfForTheGloves()
	{
		Assert.Equal(new[] { 171, 172 }, Stage.Intro<GM_St9>(9, Scene, 172));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled);
		Room.Tap("ToiletShelf0");
		Keys("CLRLL");
		Stage.Said(131, 133);
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBtnC").activeSelf || Room.Get("ToiletShlefCover0").activeSelf);
		Room.Tap("Item2");
		Assert.Equal("item_gomhand_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(175, 0);
		Stage.Clear(9);
	}

	[Fact]
	public void WrongOrderResetsAndTheShelfHintFollowsTheLock()
	{
		Stage.Intro<GM_St9>(9, Scene, 172);
		Room.Tap("Neet");
		Stage.Shown(171, 3);
		Room.Tap("ToiletShelf1");
		Room.Tap("Item0");
		Stage.Shown(173, 2);
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Item1");
		Assert.Equal("item_handwiping_s", Room.ToolT.ItemBox[1].spriteName);
		Assert.True(Room.Get("Item1").GetComponent<SpriteRenderer>().enabled);
		Stage.Shown(174, 1);

		Room.Tap("ToiletShelf0");
		Stage.Said(134, 134);
		Keys("CLRL");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Keys("R");
		Stage.Said(128, 130);
		Keys("C");
		Stage.Said(134, 134);
		Keys("LRLL");
		Stage.Said(131, 133);
		Room.Run(0.6f);
		Room.Dismiss();
		Room.Tap("ToiletShelf0");
		Stage.Said(131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
