/*
 * Plays stage 24. Scene builds the shoe box with its string, the kashitsuki item, the apple with a
 * four-dial lock under AppleDial, the box item and an overlay. Load plays six intro texts and taps
 * the string. The first test picks character 1, cuts the string, opens the apple with 4311, opens
 * the box with the slot 0 item and ends on the paper. The second shows the string resisting
 * character 0, and the apple resisting a partial code and a tap with nothing selected.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class St24Tests
{
	static void Scene(GM_Base g)
	{
		Room.Stage("PCOpen");
		var apple = new[] { Room.ItemGimmick("Apple0", "item_apple_s"), Room.Obj("AppleDial", Room.ItemView("item_apple_s").transform) };
		// AppleDial starts inactive and the four dial buttons are parented under it, so they stay
		// hidden until the dial opens.
		apple[1].SetActive(false);
		var item = new[] { Room.Gimmick("Item0", "EntranceBoxShoesUp"), Room.Gimmick("Item1", "KashitsukiUp"), Room.ItemGimmick("Item2", "item_apple_s"), Room.ItemGimmick("Item3", "item_st24_box_s") }
			.Select(i => i.GetComponent<SpriteRenderer>()).ToArray();
		item[0].GetComponent<Collider2D>().enabled = false;
		// Item2 and Item3 start hidden and untouchable, and appear as the apple and the box open.
		foreach(var i in item.Skip(2)) i.enabled = i.GetComponent<Collider2D>().enabled = false;
		// Both covers start untouchable, so they stay shut until the string is cut.
		foreach(var c in new[] { "BoxShoesCover0", "BoxShoesCover1" }) Room.Get(c).GetComponent<Collider2D>().enabled = false;
		var dials = Enumerable.Range(0, 4).Select(i => Room.ItemGimmick("TenkeyBtn" + i, "item_apple_s")).ToArray();
		foreach(var d in dials) d.transform.parent = apple[1].transform;
		Room.ItemView("item_paper_s");
		g.Set("Shine", Stage.Objs<Animation>("Shine", 3)).Set("Item", item).Set("BoxShoesHimo", Room.Gimmick("BoxShoesHimo", "EntranceBoxShoesUp"))
			.Set("AppleObj", apple).Set("TenkeyBtn", dials.Select(d => d.GetComponent<SpriteRenderer>()).ToArray())
			.Set("TenkeySpriteRed", Stage.Digits()).Set("TenkeySpriteBlue", Stage.Digits()).Set("TenkeySpriteGreen", Stage.Digits())
			.Set("AppleOpenObj", Room.ItemGimmick("AppleOpen", "item_st24_box_s")).Set("OpCollider", Room.Obj("OpCollider", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
	}

	/// <summary>Intro with the dimmed overlay, then the string on the shoe box.</summary>
	static void Load()
	{
		// The intro yields 271..276, and the overlay is already off when it ends.
		Assert.Equal(Enumerable.Range(271, 6), Stage.Intro<GM_St24>(24, Scene, 276));
		Assert.False(Room.Get("OpCollider").activeSelf);
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
		Room.Tap("EntranceBoxShoes");
		Room.Tap("BoxShoesHimo");
	}

	static void Look(int slot, int text) { Room.Slot(slot); Room.Slot(slot); Assert.True(Room.TextShown); Assert.Equal(text, Room.ToolB.OldTextNo); }
	static void Keys(params int[] code) { for(int k = 0; k < 4; k++) for(int i = 0; i < code[k]; i++) Room.Tap("TenkeyBtn" + k); }
	/// <summary>
	/// Cuts the string and takes Item0 from under the covers. A character able to cut must already
	/// be picked.
	/// </summary>
	static void Cut() { Room.Tap("BoxShoesHimo"); Room.Tap("BoxShoesCover0"); Room.Tap("BoxShoesCover1"); Room.Tap("Item0"); Stage.Shown(277, 0); }
	/// <summary>
	/// Takes the apple into slot 1 and taps it, which leaves the dial up under text 280.
	/// </summary>
	static void Apple() { Room.Tap("Kashitsuki"); Room.Tap("Item1"); Stage.Shown(279, 1); Look(1, 279); Room.Tap("Apple0"); Assert.Equal(280, Room.ToolB.OldTextNo); }

	[Fact]
	public void PenAppleCodeAndBoxGiveTheCV()
	{
		Load();
		Stage.Pick(1);
		Cut();
		Room.Tap("PCOpen");
		// Tapping the PC turns Shine2 off.
		Assert.False(Room.Get("Shine2").activeSelf);
		Stage.Shown(278, 2);
		Apple();
		Keys(4, 3, 1, 1);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Room.Tap("Item2");
		Assert.Equal("item_st24_box_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(281, 2);
		Look(1, 281);
		Room.Slot(0);
		Room.Tap("AppleOpen");
		// Slot 0 is used up on the opened box before Item3 gives the paper.
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Room.Tap("Item3");
		Assert.Equal("item_paper_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(283, 7);
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Stage.Shown(284, 6);
		Stage.Clear(24);
	}

	[Fact]
	public void OnlyTheHeroCutsTheStringAndOnlyTheCodeAndPenOpenTheApple()
	{
		Load();
		Stage.Pick(0);
		Room.Tap("BoxShoesHimo");
		Room.Tap("BoxShoesCover0");
		Assert.True(Room.Get("BoxShoesHimo").activeSelf && Room.Get("BoxShoesCover0").activeSelf);
		// Btn1 in the action selector changes character after the failed cut, so Cut can proceed.
		Room.Button(Room.Get("Btn1"), () => Room.UI.ActionSelectBtnPush("Btn1"));
		Cut();
		Apple();
		Room.Dismiss();
		// Dismissing the dial text folds it back: Apple0 shows and AppleDial hides.
		Assert.True(Room.Get("Apple0").activeSelf && !Room.Get("AppleDial").activeSelf);
		Look(1, 279);
		Room.Tap("Apple0");
		Keys(4, 3, 1, 0);
		Assert.Equal(280, Room.ToolB.OldTextNo);
		// One more tap on dial 3 turns 4310 into 4311 and opens the apple.
		Keys(0, 0, 0, 1);
		Room.Run(0.6f);
		Room.Dismiss();
		Room.Slot(1);
		Room.Slot(1);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Assert.False(Room.Get("AppleDial").activeSelf);
		Room.Tap("Item2");
		Stage.Shown(281, 2);
		Look(1, 281);
		// With nothing selected, the box stays shut.
		Room.Tap("AppleOpen");
		Assert.True(Room.Get("AppleOpen").activeSelf);
		Room.Slot(0);
		Room.Tap("AppleOpen");
		Stage.Shown(282, 1);
		Look(1, 282);
		Assert.Empty(EngineHost.Exceptions);
	}
}
