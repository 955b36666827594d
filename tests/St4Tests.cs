/*
 * Plays stage 4, whose shoe box has four digit wheels shown by TenkeyNo sprites. Scene makes ten
 * named digit sprites so a wheel's sprite can be compared with digits[n]. Load plays intro 135 and
 * 136 and opens the keypad. One test sets 0354 and takes the dustpan. The other checks that ten
 * turns bring a wheel back to 0, that the monitor hint fades in once, and that the tub mark clears
 * only after Btn0.
 */
using UnityEngine;
using Xunit;

public class St4Tests
{
	/// <summary>
	/// Static so the tests can compare against what Scene assigned, and Scene refills all ten on
	/// each run.
	/// </summary>
	static Sprite[] digits = new Sprite[10];

	static void Scene(GM_Base g)
	{
		for(int i = 0; i < 10; i++) digits[i] = new Sprite("tenkey" + i);
		var item = Room.Gimmick("Item0", "EntranceBoxShoesUp").GetComponent<SpriteRenderer>();
		item.enabled = item.GetComponent<Collider2D>().enabled = false;
		var no = new SpriteRenderer[4];
		var btn = new GameObject[4];
		for(int i = 0; i < 4; i++)
		{
			btn[i] = Room.Gimmick("TenkeyBtn" + i, "EntranceBoxShoesUp");
			no[i] = Room.Obj("TenkeyNo" + i, Room.View("EntranceBoxShoesUp").transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		}
		Room.Stage("BathTab", "BathTabUp");
		g.Set("Shine", new[] { Room.Obj("Shine0", null, typeof(Animation)).GetComponent<Animation>(), Room.Obj("Shine1", null, typeof(Animation)).GetComponent<Animation>() })
			.Set("Item", new[] { item }).Set("MonitorBtn0", Room.Get("MonitorBtn0"))
			.Set("MonitorHint", Room.Obj("MonitorHint", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>())
			.Set("BathTabMagicObj", Room.Gimmick("BathTabMagic", "BathTabUp").GetComponent<SpriteRenderer>())
			.Set("TenkeyBtn", btn).Set("TenkeyNo", no).Set("TenkeySprite", digits);
	}

	static void Load()
	{
		Assert.Equal(new[] { 135, 136 }, Stage.Intro<GM_St4>(4, Scene, 136));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.LeftBtn.GetComponent<UISprite>().enabled);
		Room.Tap("EntranceBoxShoes");
		Assert.Equal(134, Room.ToolB.OldTextNo);
	}

	/// <summary>
	/// Wheels start at 0 and each tap adds one, so Turn(3, 4) shows digits[4].
	/// </summary>
	static void Turn(int wheel, int times) { for(int i = 0; i < times; i++) Room.Tap("TenkeyBtn" + wheel); }

	[Fact]
	public void WheelsAt0354OpenTheShoeBoxAndTheDustpanClearsTheStage()
	{
		Load();
		// Wheel 0 stays at 0 while wheels 1..3 go to 3, 5 and 4, and the box opens only on the
		// last tap.
		Turn(1, 3);
		Turn(2, 5);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Turn(3, 4);
		Assert.Equal(digits[4], Room.Get("TenkeyNo3").GetComponent<SpriteRenderer>().sprite);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBtn0").activeSelf || Room.Get("BoxShoesCover0").activeSelf || Room.Get("BoxShoesCover1").activeSelf);
		Room.Dismiss();
		Room.Tap("EntranceBoxShoes");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Tap("Item0");
		Assert.Equal("item_chiritori_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(140, 2);
		Stage.Clear(4);
	}

	[Fact]
	public void WheelsWrapMonitorHintShowsOnceAndOnlyMagicClearsTheTub()
	{
		Load();
		Room.Tap("Item0");
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		// Ten taps bring wheel 0 from 9 back to 0 without opening the box.
		Turn(0, 10);
		Assert.Equal(digits[0], Room.Get("TenkeyNo0").GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Room.Dismiss();
		Room.Tap("Neet");
		Stage.Shown(135, 3);

		Room.Tap("BathMonitor");
		Room.Tap("MonitorBtn0");
		// The first press disables the button and hides Shine0, and 1.1 s later the hint is fully
		// opaque.
		Assert.False(Room.Get("MonitorBtn0").GetComponent<Collider2D>().enabled || Room.Get("Shine0").activeSelf);
		Room.Run(1.1f);
		Assert.Equal(1f, Room.Get("MonitorHint").GetComponent<SpriteRenderer>().color.a);
		Stage.Shown(137, 2);

		Room.Tap("BathTab");
		Room.Tap("BathTabMagic");
		Stage.Shown(138, 0);
		Room.Tap("BathTab");
		// After Stage.Pick(1) the mark stays. Only after Btn0 does a tap disable it and fade it to
		// alpha 0 over 1.1 s, and later tub taps show 139.
		Stage.Pick(1);
		Room.Tap("BathTabMagic");
		Assert.Equal(1f, Room.Get("BathTabMagic").GetComponent<SpriteRenderer>().color.a);
		Room.Button(Room.Get("Btn0"), () => Room.UI.ActionSelectBtnPush("Btn0"));
		Room.Tap("BathTabMagic");
		Assert.False(Room.Get("BathTabMagic").GetComponent<Collider2D>().enabled);
		Room.Run(1.1f);
		Assert.Equal(0f, Room.Get("BathTabMagic").GetComponent<SpriteRenderer>().color.a);
		Stage.Shown(139, 1);
		Room.Tap("BathTab");
		Assert.Equal(139, Room.ToolB.OldTextNo);
		Assert.Empty(EngineHost.Exceptions);
	}
}
