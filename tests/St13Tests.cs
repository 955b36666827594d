/*
 * Exercises stage 13 under GM_St13: a three-dial lock on the kitchen floor that hides the oil
 * clearing the stage, and a box that yields a pedometer whose two-digit display counts phone
 * shakes. num keeps the two digit renderers so the shake test can read them after Scene has wired
 * them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class St13Tests
{
	static SpriteRenderer[] num;

	static void Scene(GM_Base g)
	{
		var items = new[] { Room.Gimmick("Item0", "TvBoardUp"), Room.Gimmick("Item1", "KitchenFloorUp") };
		Stage.Off(items[0]);
		Stage.Off(items[1]);
		Room.ItemGimmick("BoxClose", "item_st13_box_s");
		foreach(var v in new[] { "item_pedometer0_s", "item_pedometer1_s", "item_oil_s" }) Room.ItemView(v);
		num = Stage.Objs<SpriteRenderer>("Num", 2);
		// The ones digit starts at x 0.3; once the tens digit is hidden, the test expects it at x
		// 0.
		num[1].transform.localPosition = new Vector3(0.3f, 2, 0);
		Stage.Dials(g, "KitchenFloorUp").Set("Shine", Stage.Objs<Animation>("Shine", 2))
			.Set("Item", items.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("Num", num).Set("Numvalue", Stage.DialDigits);
	}

	static void Load()
	{
		Assert.Equal(new[] { 199, 200 }, Stage.Intro<GM_St13>(13, Scene, 200));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
	}

	/// <summary>Swings the phone left then right n times, one frame each.</summary>
	static void Shake(int n)
	{
		for(int i = 0; i < n; i++)
		{
			EngineHost.SetAcceleration(new Vector3(-1, 0, 0));
			EngineHost.Step();
			EngineHost.SetAcceleration(new Vector3(1, 0, 0));
			EngineHost.Step();
		}
	}

	[Fact]
	public void DialsAt514OpenTheFloorAndTheOilClearsTheStage()
	{
		Load();
		Room.Tap("KitchenFloor");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		// Dial 3 reaches 3 and then 4, so the code 514 is only complete on the fourth press; at
		// 513 the text stays 134.
		Stage.Press("TenkeyBtn0", 5);
		Stage.Press("TenkeyBtn1", 1);
		Stage.Press("TenkeyBtn2", 3);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Stage.Press("TenkeyBtn2", 1);
		Stage.Said(131, 133);
		Assert.False(Room.CloseText());
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBtn0").activeSelf || Room.Get("KitchenFoorCover").activeSelf);
		Room.Dismiss();
		Room.Tap("KitchenFloor");
		Stage.Said(131, 133);
		Room.Tap("Item1");
		Assert.Equal("item_oil_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(204, 0);
		Stage.Clear(13);
	}

	[Fact]
	public void TheHeroOpensTheBoxAndFifteenShakesCountOnlyWhileThePedometerIsOut()
	{
		Load();
		Room.Tap("TvBoard");
		Room.Tap("Item0");
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		// With the top compartment open, Item0's collider is off, so the item can only be taken
		// while it is closed.
		Room.Tap("TvBoardTopClose");
		Room.Tap("TvBoardTopOpen");
		Assert.False(Room.Get("Item0").GetComponent<Collider2D>().enabled);
		Room.Tap("TvBoardTopClose");
		Room.Tap("Item0");
		Stage.Shown(201, 1);
		Room.Slot(0);
		Room.Slot(0);
		Assert.Equal(201, Room.ToolB.OldTextNo);
		Room.Tap("BoxClose");
		Assert.Equal("item_st13_box_s", Room.ToolT.ItemBox[0].spriteName);
		// The box opens into the pedometer only after Stage.Pick(1).
		Stage.Pick(1);
		Room.Tap("BoxClose");
		Assert.Equal("item_pedometer0_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.Equal(202, Room.ToolB.OldTextNo);

		// The display counts down from 15: after 4 shakes it reads 11, so the ones digit is 1;
		// after 5 it reads 10, with the tens digit still shown.
		Shake(4);
		Assert.Equal(Stage.DialDigits[1], num[1].sprite);
		Shake(1);
		Assert.Equal(Stage.DialDigits[0], num[1].sprite);
		Assert.True(num[0].enabled);
		Room.Dismiss();
		// After dismissing, three shakes are not counted and the display stays at 10.
		Shake(3);
		Assert.Equal(Stage.DialDigits[0], num[1].sprite);
		// Selecting slot 0 again shows text 202 and counting resumes. One shake brings the count
		// to 9, which hides the tens digit and moves the ones digit to x 0.
		Room.Slot(0);
		Room.Slot(0);
		Assert.Equal(202, Room.ToolB.OldTextNo);
		Shake(1);
		Assert.False(num[0].enabled);
		Assert.Equal(new Vector3(0, 2, 0), num[1].transform.localPosition);
		// Nine more shakes make 15 counted in all and swap the item for the second pedometer.
		Shake(9);
		Assert.Equal("item_pedometer1_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(203, 1);
		Assert.Empty(EngineHost.Exceptions);
	}
}
