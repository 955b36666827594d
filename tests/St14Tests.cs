/*
 * Drives stage 14 through the GM_St14 scene with test doubles. Scene builds the three shelf and
 * kitchen items, a doll with four views and the dial wiring on KitchenSlide1Up. Load runs the
 * intro, and each test taps through the room, checking the text number, the item slots and which
 * objects are shown. The first test solves the dials and takes the frying pan; the second steps
 * through the doll and the battery.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class St14Tests
{
	static void Scene(GM_Base g)
	{
		// Item2 is hidden with Stage.Off at the start; the first test only taps it after the dials
		// are solved.
		var items = new[] { Room.Gimmick("Item0", "EntranceShelfUp"), Room.Gimmick("Item1", "PCTableUp"), Room.Gimmick("Item2", "KitchenSlide1Up") };
		Stage.Off(items[2]);
		var doll = new[] { Room.ItemGimmick("Doll0", "item_st14_dool_s"), Room.ItemGimmick("Doll1", "item_st14_dool_s"),
			Room.ItemGimmick("Doll2", "item_st14_dool_s"), Room.Obj("Doll3", Room.ItemView("item_st14_dool_s").transform) };
		// Only Doll0 starts active; the second test checks Doll1, Doll2 and Doll3 each turning on
		// in reply to taps.
		foreach(var d in doll.Skip(1)) d.SetActive(false);
		Room.ItemGimmick("Battery", "item_battery_s");
		Room.ItemView("item_fryingpan_s");
		Stage.Dials(g, "KitchenSlide1Up").Set("Shine", Stage.Objs<Animation>("Shine", 2))
			.Set("Item", items.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("DummyDoll", Room.Obj("DummyDoll")).Set("DollObj", doll);
	}

	static void Load()
	{
		Assert.Equal(new[] { 205 }, Stage.Intro<GM_St14>(14, Scene, 205));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
	}

	static bool On(string name) { return Room.Get(name).activeSelf; }

	[Fact]
	public void DialsAt025OpenTheSlideDoorsAndTheFryingPanClearsTheStage()
	{
		Load();
		Room.Tap("KitchenSlide1");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		// Key 0 is never pressed. Two presses on key 1 and four on key 2 still leave text 134, and
		// only the fifth press on key 2 brings a 131–133 reply.
		Stage.Press("TenkeyBtn1", 2);
		Stage.Press("TenkeyBtn2", 4);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Stage.Press("TenkeyBtn2", 1);
		Stage.Said(131, 133);
		Assert.False(Room.CloseText());
		// After 0.6 s the keypad is gone and both slide-door sprites are off.
		Room.Run(0.6f);
		Assert.False(On("TenkeyBtn0") || Room.Get("KitchenSlideDoor2").GetComponent<SpriteRenderer>().enabled || Room.Get("KitchenSlideDoor3").GetComponent<SpriteRenderer>().enabled);
		Room.Dismiss();
		// Once the dials are solved, tapping the slide gives the 131–133 reply instead of 134.
		Room.Tap("KitchenSlide1");
		Stage.Said(131, 133);
		Room.Tap("Item2");
		Assert.Equal("item_fryingpan_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.False(Room.ToolT.UseItemBox[0].GetComponent<Collider2D>().enabled);
		Stage.Shown(209, 0);
		Stage.Clear(14);
	}

	[Fact]
	public void TheDollTakesTheBatteryOnlyWhileWaitingForItAndThenLightsUp()
	{
		Load();
		Room.Tap("EntranceShelf");
		Room.Tap("Item0");
		Assert.False(On("DummyDoll"));
		Stage.Shown(207, 1);
		Room.Tap("PCTable");
		Room.Tap("Item1");
		Assert.Equal("item_battery_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(206, 1);
		// Tapping Doll0 switches on Doll1 with text 208, and tapping Doll1 switches back to Doll0.
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Doll0");
		Assert.True(On("Doll1"));
		Assert.Equal(208, Room.ToolB.OldTextNo);
		Room.Tap("Doll1");
		Assert.True(On("Doll0") && !On("Doll1"));
		Room.Slot(1);
		Room.Slot(1);
		Room.Slot(0);
		// The doll was just reset by tapping Doll1, so the battery is refused and slot 1 still
		// holds it.
		Room.Tap("Battery");
		Assert.True(Room.ToolT.ItemBox[1].enabled);
		Room.Slot(0);
		// Doll0 is tapped again before the battery is offered, and this time the battery is taken
		// while slot 0 keeps the doll.
		Room.Tap("Doll0");
		Room.Slot(1);
		Room.Slot(1);
		Room.Slot(0);
		Room.Tap("Battery");
		Assert.False(Room.ToolT.ItemBox[1].enabled);
		Assert.Equal("item_st14_dool_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.True(On("Doll0") && !On("Doll1"));
		// Closing the item view leaves Doll2 off; it only lights when the doll is reopened after
		// the battery is in.
		Room.Button(Room.ToolB.UpItemCloseBtn, Room.UI.GimmicItemUnDisp);
		Assert.False(On("Doll2"));
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Doll0");
		Assert.True(On("Doll2"));
		// Doll3 is a child of the doll's item view, and dismissing its text returns to Doll2.
		Room.Tap("Doll2");
		Assert.True(On("Doll3"));
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Room.Dismiss();
		Assert.True(On("Doll2") && !On("Doll3"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
