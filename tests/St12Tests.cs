/*
 * Covers stage 12 under GM_St12: a three-dial lock on the fridge that reveals an egg, and a closed
 * box that takes the magnet and opens only after Stage.Pick(2). Scene places the egg, hidden,
 * under the fridge view. It also adds a box-with-magnet object that starts inactive next to the
 * plain closed box.
 */
using UnityEngine;
using Xunit;

public class St12Tests
{
	static void Scene(GM_Base g)
	{
		var egg = Room.Obj("Egg", Room.View("KitchenReizokoUp").transform, typeof(SpriteRenderer));
		egg.GetComponent<SpriteRenderer>().enabled = false;
		var magnet = Room.ItemGimmick("BoxMagnet", "item_st12_box_close_s");
		magnet.SetActive(false);
		Room.ItemView("item_magnet_s");
		Room.ItemView("item_st12_box_open_s");
		Stage.Dials(g, "KitchenReizokoUp").Set("Shine", Stage.Objs<Animation>("Shine", 1))
			.Set("Item", new[] { Room.Gimmick("Item0", "ToiletShelf0Up").GetComponent<SpriteRenderer>(), Room.Gimmick("Item1", "KitchenShelf1Up").GetComponent<SpriteRenderer>() })
			.Set("BoxCloseObj", Room.ItemGimmick("BoxClose", "item_st12_box_close_s")).Set("BoxMagnetObj", magnet)
			.Set("Egg", egg.GetComponent<SpriteRenderer>());
	}

	static void Load()
	{
		Assert.Equal(new[] { 192, 193 }, Stage.Intro<GM_St12>(12, Scene, 193));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void DialsAt652OpenTheFridgeOnTheEggAndClearTheStage()
	{
		Load();
		Room.Tap("KitchenReizoko");
		Stage.Said(105, 107);
		// The dials read 6, 5, 1, so 651 repeats the locked texts 105 to 107. One more press on
		// the last dial makes 652, which opens the fridge.
		Stage.Press("TenkeyBtn0", 6);
		Stage.Press("TenkeyBtn1", 5);
		Stage.Press("TenkeyBtn2", 1);
		Stage.Said(105, 107);
		Stage.Press("TenkeyBtn2", 1);
		Stage.Said(131, 133);
		Assert.False(Room.CloseText());
		Room.Run(0.6f);
		// Opening hides the dials and the fridge's lower sprite and shows the egg.
		Assert.False(Room.Get("TenkeyBtn0").activeSelf || Room.Get("ReizokoBottom").GetComponent<SpriteRenderer>().enabled);
		Assert.True(Room.Get("Egg").GetComponent<SpriteRenderer>().enabled);
		Assert.False(Room.ToolT.UseItemBox[0].GetComponent<Collider2D>().enabled);
		Stage.Shown(197, 0);
		Stage.Clear(12);
	}

	[Fact]
	public void TheMagnetGoesOnTheBoxWhenSelectedAndOnlyTheWarriorOpensIt()
	{
		Load();
		Room.Tap("ToiletShelf0");
		Room.Tap("Item0");
		Assert.Equal("item_st12_box_close_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(194, 2);
		Room.Tap("KitchenShelf1");
		Room.Tap("Item1");
		Assert.Equal("item_magnet_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(195, 1);
		// With slot 0 selected the magnet is not used on the box. Selecting slot 1 uses it, frees
		// that slot and disables the plain box's collider.
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("BoxClose");
		Assert.True(Room.ToolT.ItemBox[1].enabled);
		Assert.False(Room.Get("BoxMagnet").activeSelf);
		Room.Slot(1);
		Room.Tap("BoxClose");
		Assert.False(Room.ToolT.ItemBox[1].enabled || Room.Get("BoxClose").GetComponent<Collider2D>().enabled);
		Room.Tap("BoxMagnet");
		// Before Pick(2), tapping the box only gives text 198 and leaves it closed.
		Assert.Equal(198, Room.ToolB.OldTextNo);
		Assert.Equal("item_st12_box_close_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Pick(2);
		Room.Tap("BoxMagnet");
		Assert.Equal("item_st12_box_open_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.Contains("戦士", AudioController.Played);
		Stage.Shown(196, 1);
		Assert.Empty(EngineHost.Exceptions);
	}
}
