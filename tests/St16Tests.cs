/*
 * Drives stage 16 through the GM_St16 scene: a five-key turning lock on the bed shelf hiding the
 * PC, and frozen rice that is heated in the range. Load checks that the intro plays texts 215 to
 * 219. The first test turns the lock and takes the PC. The second checks that hints follow the
 * lock, that key turns come back round, and the rice sequence: fridge, range, three moves, zip
 * bag.
 */
using UnityEngine;
using Xunit;

public class St16Tests
{


	// The turning lock and the PC on the bed shelf, the frozen rice in the fridge, the microwave.
	static void Scene(GM_Base g)
	{
		var keys = new GameObject[5];
		// The five lock keys are all created under BedShelfUp.
		for(int i = 0; i < 5; i++) keys[i] = Room.Gimmick("TenkeyBtn" + i, "BedShelfUp");
		Room.Get("KitchenRangeOpen").GetComponent<SpriteRenderer>().enabled = false;
		foreach(var v in new[] { "item_rice0_s", "item_ziplock_s", "item_pc_s" }) Room.ItemView(v);
		Room.ItemGimmick("Rice1", "item_rice1_s");
		g.Set("TenkeyBtn", keys).Set("Shine", Stage.Shines(2))
			.Set("Item", new[] { Stage.Off(Room.Gimmick("Item0", "KitchenReizokoUp")), Stage.Off(Room.Gimmick("Item1", "KitchenRangeUp")), Stage.Off(Room.Gimmick("Item2", "BedShelfUp")) })
			.Set("ReitouRice", Stage.Off(Room.Obj("ReitouRice", Room.View("KitchenRangeUp").transform, typeof(SpriteRenderer), typeof(Collider2D))));
	}

	static void Load()
	{
		Assert.Equal(new[] { 215, 216, 217, 218, 219 }, Stage.Intro<GM_St16>(16, Scene, 219));
		Assert.True(Room.ToolB.RightBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
	}

	/// <summary>
	/// Taps each listed key once, in the given order.
	/// </summary>
	static void Keys(params int[] keys) { foreach(var k in keys) Room.Tap("TenkeyBtn" + k); }

	[Fact]
	public void TurningTheMiddleThreeOpensTheShelfAndThePcClears()
	{
		Load();
		Room.Tap("BedShelf");
		Keys(1, 2);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		// After keys 1, 2 and 3 are each turned once, key 2 sits at 90 degrees and the lock
		// replies 131–133.
		Keys(3);
		Assert.Equal(90f, Room.Get("TenkeyBtn2").transform.localRotation.eulerAngles.z);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Assert.True(Room.Get("BedShlefBottomOpen").activeSelf);
		Room.Tap("Item2");
		Assert.Equal("item_pc_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(223, 0);
		Stage.Clear(16);
	}

	[Fact]
	public void LockWrapsHintsFollowItAndRiceHeatsOverThreeMoves()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(218, 3);
		Assert.False(Room.TextShown);	// the replay does not chain on to 219
		Room.Tap("BedShelf");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Keys(4, 1, 1, 1, 2, 3);	// 1 turns back to 0 on its second tap
		Room.Run(0.6f);
		Assert.False(Room.Get("Item2").GetComponent<Collider2D>().enabled);
		// Key 4 was turned once above; turning it a second time brings it back, and only then does
		// the shelf item become tappable.
		Keys(4);
		Room.Run(0.6f);
		Assert.True(Room.Get("Item2").GetComponent<Collider2D>().enabled);
		Room.Dismiss();
		Room.Tap("BedShelf");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Dismiss();

		Room.Tap("KitchenReizoko");
		Room.Tap("ReizokoTop");
		Room.Tap("Item0");
		Stage.Shown(220, 0);
		Room.Tap("KitchenRange");
		Room.Tap("KitchenRangeOpen");
		Room.Tap("KitchenRangeOpen");	// shut again: no rice selected
		var rice = Room.Get("ReitouRice").GetComponent<SpriteRenderer>();
		Assert.False(rice.enabled);
		// Opening the range, selecting the rice and tapping the open door puts the rice in: its
		// sprite shows and slot 0 empties.
		Room.Tap("KitchenRangeOpen");
		Room.Slot(0);
		Room.Tap("KitchenRangeOpen");
		Assert.True(rice.enabled);
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Room.Dismiss();
		// After three right-arrow presses the rice sprite is gone, and Item1 in the range can then
		// be taken.
		for(int i = 0; i < 3; i++) Room.Button(Room.ToolB.RightBtn, () => Room.UI.StageArrow("RightBtn"));
		Assert.False(rice.enabled);
		Room.Tap("KitchenRange");
		Room.Tap("Item1");
		Stage.Shown(221, 2);
		// Opening the heated rice from slot 0 and tapping Rice1 turns the slot into the zip bag.
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Rice1");
		Assert.Equal("item_ziplock_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(222, 1);
	}
}
