using System.Linq;
using UnityEngine;
using Xunit;

public class St9Tests
{
	static void Scene(GM_Base g)
	{
		var items = new[] { Room.Gimmick("Item0", "ToiletShelf1Up"), Room.ItemGimmick("Item1", "item_vinyl_s"), Room.Gimmick("Item2", "ToiletShelf0Up") };
		items[2].GetComponent<Collider2D>().enabled = false;
		g.Set("Shine", St6Tests.Objs<Animation>("Shine", 2)).Set("Item", items.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("TenkeyBtn", "LCR".Select(c => Room.Gimmick("TenkeyBtn" + c, "ToiletShelf0Up").GetComponent<SpriteRenderer>()).ToArray());
	}

	static void Keys(string order) { foreach(var c in order) Room.Tap("TenkeyBtn" + c); }

	[Fact]
	public void FivePressOrderOpensTheShelfForTheGloves()
	{
		Assert.Equal(new[] { 171, 172 }, St1Tests.Intro<GM_St9>(9, Scene, 172));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled);
		Room.Tap("ToiletShelf0");
		Keys("CLRLL");
		St6Tests.Said(131, 133);
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBtnC").activeSelf || Room.Get("ToiletShlefCover0").activeSelf);
		Room.Tap("Item2");
		Assert.Equal("item_gomhand_s", Room.ToolT.ItemBox[0].spriteName);
		St1Tests.Shown(175, 0);
		St1Tests.Clear(9);
	}

	[Fact]
	public void WrongOrderResetsAndTheShelfHintFollowsTheLock()
	{
		St1Tests.Intro<GM_St9>(9, Scene, 172);
		Room.Tap("Neet");
		St1Tests.Shown(171, 3);
		Room.Tap("ToiletShelf1");
		Room.Tap("Item0");
		St1Tests.Shown(173, 2);
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Item1");
		Assert.Equal("item_handwiping_s", Room.ToolT.ItemBox[1].spriteName);
		Assert.True(Room.Get("Item1").GetComponent<SpriteRenderer>().enabled);
		St1Tests.Shown(174, 1);

		Room.Tap("ToiletShelf0");
		St6Tests.Said(134, 134);
		Keys("CLRL");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Keys("R");
		St6Tests.Said(128, 130);
		Keys("C");
		St6Tests.Said(134, 134);
		Keys("LRLL");
		St6Tests.Said(131, 133);
		Room.Run(0.6f);
		Room.Dismiss();
		Room.Tap("ToiletShelf0");
		St6Tests.Said(131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
