/*
 * Drives stage 15 through the GM_St15 scene: an egg in the fridge, a TV game under the TV and a
 * stove with four colour keys. Scene hides the egg item, the TV close-up and the fried-egg sprite,
 * then hands them to the GM. GetEgg and Colours are shared steps. The tests show that the fried
 * egg only becomes the pan item once both the egg and the key code are in, in either order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class St15Tests
{
	static void Scene(GM_Base g)
	{
		var item = Room.Gimmick("Item0", "KitchenReizokoUp");
		Stage.Off(item);
		// TvGameUp is created under the TvBottomUp view and starts inactive, so tapping TvGame has
		// something to switch to.
		Room.Stage("TvBottom", "TvBottomUp");
		var up = Room.Obj("TvGameUp", Room.View("TvBottomUp").transform);
		up.SetActive(false);
		Room.Stage("Conro", "ConroUp");
		Room.Gimmick("Egg", "ConroUp");
		// FriedEgg starts disabled; the tests read it through the Egg property.
		var egg = Room.Obj("FriedEgg", Room.View("ConroUp").transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		egg.enabled = false;
		Room.ItemView("item_egg_s");
		Room.ItemView("item_fryingpan_egg_s");
		// Four key sprites are placed in ConroUp and handed to the GM as TenkeyBtn.
		g.Set("Shine", Stage.Objs<Animation>("Shine", 3)).Set("Item", new[] { item.GetComponent<SpriteRenderer>() })
			.Set("TvGameObj", Room.Gimmick("TvGame", "TvBottomUp")).Set("TvGameUpObj", up).Set("Egg", egg)
			.Set("TenkeyBtn", Enumerable.Range(0, 4).Select(i => Room.Gimmick("TenkeyBtn" + i, "ConroUp").GetComponent<SpriteRenderer>()).ToArray());
	}

	static void Load()
	{
		Assert.Equal(new[] { 210 }, Stage.Intro<GM_St15>(15, Scene, 210));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
	}

	static void GetEgg()
	{
		Room.Tap("KitchenReizoko");
		Room.Tap("ReizokoBottom");
		Room.Tap("Item0");
		Assert.Equal("item_egg_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(211, 1);
	}

	/// <summary>
	/// Presses keys 0–2 three, one and four times, and key 3 a count set by the caller. Colours(4)
	/// stops one short of the code, and Colours(5) solves it.
	/// </summary>
	static void Colours(int last)
	{
		Room.Tap("Conro");
		Stage.Press("TenkeyBtn0", 3);
		Stage.Press("TenkeyBtn1", 1);
		Stage.Press("TenkeyBtn2", 4);
		Stage.Press("TenkeyBtn3", last);
	}

	static bool Egg { get { return Room.Get("FriedEgg").GetComponent<SpriteRenderer>().enabled; } }

	[Fact]
	public void ColoursAt3145AndTheCrackedEggMakeTheFriedEggAndClearTheStage()
	{
		Load();
		GetEgg();
		Colours(4);
		Stage.Said(90, 92);
		// The fifth press on key 3 completes 3-1-4-5. That key turns red, and key 0 loses its
		// collider.
		Stage.Press("TenkeyBtn3", 1);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), Room.Get("TenkeyBtn3").GetComponent<SpriteRenderer>().color);
		Assert.False(Room.Get("TenkeyBtn0").GetComponent<Collider2D>().enabled);
		Stage.Said(131, 133);
		Room.Slot(0);
		// With the egg selected and the code solved, the fried egg shows at once and the slot
		// empties with no text. After 0.6 s it becomes the pan-with-egg item with text 214, and
		// that line is on screen 1.2 s later.
		Room.Tap("Egg");
		Assert.True(Egg);
		Assert.False(Room.ToolT.ItemBox[0].enabled || Room.CloseText());
		Room.Run(0.6f);
		Assert.False(Egg);
		Assert.Equal("item_fryingpan_egg_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.Equal(214, Room.ToolB.OldTextNo);
		Room.Run(1.2f);
		Assert.Equal(Room.UI.GetComponent<NGUI_Text>().Line(214), Room.ToolB.Text.text);
		Stage.Shown(214, 1);
		Stage.Clear(15);
	}

	[Fact]
	public void EggFirstNeedsItSelectedTheTvGameResetsAndTheStoveHintTurnsAfterTheLock()
	{
		Load();
		Room.Tap("TvBottom");
		Assert.Equal(212, Room.ToolB.OldTextNo);
		Room.Tap("TvGame");
		Assert.True(Room.Get("TvGameUp").activeSelf && !Room.Get("TvGame").activeSelf && !Room.Get("Shine0").activeSelf);
		Stage.Shown(213, 2);
		Assert.True(Room.Get("TvGame").activeSelf && !Room.Get("TvGameUp").activeSelf);

		Room.Tap("KitchenReizoko");
		// Tapping ReizokoBottom twice leaves Item0 out of reach, so no egg is taken here.
		Room.Tap("ReizokoBottom");
		Room.Tap("ReizokoBottom");
		Room.Tap("Item0");
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Room.Dismiss();
		GetEgg();
		Room.Tap("Conro");
		Room.Tap("Egg");
		Assert.False(Egg);
		// The stove only takes the egg once slot 0 is selected. Before the code is solved, the
		// fried egg is still shown after 0.6 s instead of turning into the item.
		Room.Slot(0);
		Room.Tap("Egg");
		Assert.True(Egg);
		Room.Run(0.6f);
		Assert.True(Egg);
		Room.Dismiss();
		// Solving the code afterwards still finishes the egg into the pan item.
		Colours(5);
		Room.Run(0.6f);
		Assert.Equal("item_fryingpan_egg_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(214, 1);
		Room.Tap("Conro");
		Stage.Said(131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
