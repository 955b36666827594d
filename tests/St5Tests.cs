/*
 * Plays stage 5, whose kitchen drawer opens when three colour tiles are set right. Load plays
 * intro 141 and 142 and opens the tile keypad. One test taps 3, 2 and 1 and takes the bucket from
 * the other shelf. The other checks that tiles wrap, that the bucket stays put without the code,
 * and that each spot has its own text.
 */
using UnityEngine;
using Xunit;

public class St5Tests
{
	static void Scene(GM_Base g)
	{
		var item = Room.Gimmick("Item0", "KitchenShelf0Up").GetComponent<SpriteRenderer>();
		item.enabled = item.GetComponent<Collider2D>().enabled = false;
		var no = new SpriteRenderer[3];
		var btn = new GameObject[3];
		for(int i = 0; i < 3; i++)
		{
			btn[i] = Room.Gimmick("TenkeyBtn" + i, "KitchenShelf1Up");
			no[i] = Room.Obj("TenkeyNo" + i, Room.View("KitchenShelf1Up").transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		}
		Room.Stage("BedBottom");
		Room.Stage("BedChair");
		g.Set("Shine", new[] { Room.Obj("Shine0", null, typeof(Animation)).GetComponent<Animation>() }).Set("Item", new[] { item })
			.Set("TenkeyBtn", btn).Set("TenkeyNo", no);
	}

	static void Load()
	{
		Assert.Equal(new[] { 141, 142 }, Stage.Intro<GM_St5>(5, Scene, 142));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.LeftBtn.GetComponent<UISprite>().enabled);
		Room.Tap("KitchenShelf1");
		Assert.Equal(134, Room.ToolB.OldTextNo);
	}

	static void Turn(int tile, int times) { for(int i = 0; i < times; i++) Room.Tap("TenkeyBtn" + tile); }
	static Color Tile(int i) { return Room.Get("TenkeyNo" + i).GetComponent<SpriteRenderer>().color; }

	[Fact]
	public void TilesOrangePinkBlueOpenTheDrawerAndTheBucketClearsTheStage()
	{
		Load();
		// 3, 2 and 1 taps on tiles 0..2 open the drawer, and the check passes only on the last
		// tap.
		Turn(0, 3);
		Turn(1, 2);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Turn(2, 1);
		Assert.Equal(new Color(0.59f, 0.87f, 0.99f, 1f), Tile(2));
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBtn0").activeSelf);
		Assert.True(Room.Get("KitchenShelfBottomOpen1").activeSelf);
		Room.Dismiss();
		Room.Tap("KitchenShelf1");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Tap("KitchenShelf0");
		Room.Tap("Item0");
		Assert.Equal("item_baketsu_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(146, 0);
		Stage.Clear(5);
	}

	[Fact]
	public void TilesWrapToWhiteAndTheRoomHasItsOwnHints()
	{
		Load();
		// Six taps bring a tile back to white. With tile 2 then at two taps, the drawer stays
		// shut.
		Turn(0, 6);
		Assert.Equal(new Color(1f, 1f, 1f, 1f), Tile(0));
		Turn(2, 2);
		Turn(0, 3);
		Turn(1, 2);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Room.Dismiss();
		Room.Tap("KitchenShelf0");
		Room.Tap("Item0");
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Room.Dismiss();
		// Each spot shows its own text, paired with its character number.
		foreach(var (spot, text, chara) in new[] { ("Neet", 141, 3), ("Sofa", 143, 2), ("BedBottom", 144, 0), ("BedChair", 145, 1) })
		{
			Room.Tap(spot);
			Stage.Shown(text, chara);
		}
		Assert.Empty(EngineHost.Exceptions);
	}
}
