/*
 * Plays stage 3, whose shoe box opens with five presses on direction buttons T, L, R and B. Load
 * plays intro 122 and 123 and opens the keypad, and Opened checks the result. One test enters
 * TRBLB and takes the broom. The other enters a wrong code, then the right one, and checks that
 * the fan switch changes the vent text.
 */
using UnityEngine;
using Xunit;

public class St3Tests
{
	static void Scene(GM_Base g)
	{
		var item = Room.Gimmick("Item0", "EntranceBoxShoesUp").GetComponent<SpriteRenderer>();
		item.enabled = item.GetComponent<Collider2D>().enabled = false;
		g.Set("Shine", new[] { Room.Obj("Shine0", null, typeof(Animation)).GetComponent<Animation>() }).Set("Item", new[] { item })
			.Set("KankisenSwitchObj", Room.Stage("KankisenSwitch")).Set("KankisenFanObj", Room.Obj("KankisenFan"))
			.Set("TenkeyBtn", System.Array.ConvertAll(new[] { "T", "L", "R", "B" }, k => Room.Gimmick("TenkeyBtn" + k, "EntranceBoxShoesUp")))
			.Set("TenkeyHint", Room.Obj("TenkeyHint"));
	}

	static void Load()
	{
		Assert.Equal(new[] { 122, 123 }, Stage.Intro<GM_St3>(3, Scene, 123));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.LeftBtn.GetComponent<UISprite>().enabled);
		Room.Tap("EntranceBoxShoes");
		Assert.Equal(134, Room.ToolB.OldTextNo);
	}

	static void Keys(string keys) { foreach(var k in keys) Room.Tap("TenkeyBtn" + k); }

	static void Opened()
	{
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		// An opening text n in 131..133 pairs with Chara[n - 131] being active.
		Assert.True(Room.ToolB.Chara[Room.ToolB.OldTextNo - 131].gameObject.activeSelf);
		Room.Run(0.6f);
		// After 0.6 s the hint, the buttons and both covers are gone.
		Assert.False(Room.Get("TenkeyHint").activeSelf || Room.Get("TenkeyBtnT").activeSelf || Room.Get("BoxShoesCover0").activeSelf || Room.Get("BoxShoesCover1").activeSelf);
	}

	[Fact]
	public void DirectionCodeOpensTheShoeBoxAndTheBroomClearsTheStage()
	{
		Load();
		Keys("TRBLB");
		Opened();
		Room.Tap("Item0");
		Assert.Equal("item_houki_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(124, 1);
		Stage.Clear(3);
	}

	[Fact]
	public void WrongCodeResetsAndTheFanSwitchChangesTheVentHint()
	{
		Load();
		Room.Tap("Item0");
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Keys("TRBLT");
		// A wrong fifth press gives 128..130 and keeps the keypad. The next T starts a fresh
		// entry, so T then RBLB opens.
		Assert.InRange(Room.ToolB.OldTextNo, 128, 130);
		Assert.True(Room.Get("TenkeyBtnT").activeSelf);
		Keys("T");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Keys("RBLB");
		Opened();
		Room.Dismiss();
		Room.Tap("EntranceBoxShoes");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Dismiss();
		Room.Tap("Neet");
		Stage.Shown(122, 3);

		var fan = Room.Get("KankisenFan").transform;
		Assert.NotEqual(0f, fan.localRotation.eulerAngles.z);
		Room.Tap("Kankisen");
		Assert.InRange(Room.ToolB.OldTextNo, 87, 89);
		Room.Dismiss();
		Room.Tap("KankisenSwitch");
		// 0.2 s after the switch the fan is at zero rotation, and the vent text moves from 87..89
		// to 125..127.
		Room.Run(0.2f);
		Assert.Equal(0f, fan.localRotation.eulerAngles.z);
		Room.Tap("Kankisen");
		Assert.InRange(Room.ToolB.OldTextNo, 125, 127);
		Assert.Empty(EngineHost.Exceptions);
	}
}
