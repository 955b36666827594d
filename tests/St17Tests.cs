/*
 * Drives stage 17 through the GM_St17 scene. A piggy bank on the lower bed shelf holds a coin; the
 * coin turns the four screws on the humidifier cover, and behind the cover is an amida lock
 * guarding the adapter. Piggy, Screws and Keys are shared steps. The tests check the piggy bank
 * against the chosen action, the screws against whether the coin is selected, and two key
 * sequences that both open the lock.
 */
using UnityEngine;
using Xunit;

public class St17Tests
{
	// The piggy bank on the lower bed shelf; behind the humidifier's screwed cover the amida lock and the adapter.
	static void Scene(GM_Base g)
	{
		Room.Stage("PCOpen");
		// The cover starts untappable; only after all four screws are turned with the coin does
		// tapping it open the amida.
		Room.Get("KashitsukiCover").GetComponent<Collider2D>().enabled = false;
		var amida = Room.Obj("AmidaObj", Room.View("KashitsukiUp").transform);
		var tenkey = Room.Obj("TenkeyBase", amida.transform);
		var ev = new[] { typeof(SpriteRenderer), typeof(Collider2D), typeof(GimmicEventBase) };
		var keys = new SpriteRenderer[4];
		// The amida keys are made directly under AmidaObj, with an event component so they can be
		// tapped.
		for(int i = 0; i < 4; i++) keys[i] = Room.Obj("TenkeyBtn" + i, amida.transform, ev).GetComponent<SpriteRenderer>();
		var nails = new SpriteRenderer[4];
		for(int i = 0; i < 4; i++) nails[i] = Room.Gimmick("Nail" + i, "KashitsukiUp").GetComponent<SpriteRenderer>();
		Room.Obj("Amida", amida.transform, ev);
		var piggy = new[] { Room.ItemGimmick("Piggy0", "item_piggybank_s"), Room.ItemGimmick("Piggy1", "item_piggybank_s") };
		piggy[1].SetActive(false);
		Room.ItemView("item_coin_s");
		Room.ItemView("item_adapta_s");
		// TenkeySprite holds the three marks the keys can show.
		g.Set("Shine", Stage.Shines(2)).Set("PiggyObj", piggy).Set("Nail", nails).Set("AmidaObj", amida).Set("TenkeyBase", tenkey)
			.Set("Item", new[] { Stage.Off(Room.Gimmick("Item0", "BedShelfUp")), Stage.Off(Room.Obj("Item1", amida.transform, ev)) })
			.Set("TenkeyBtn", keys).Set("TenkeySprite", new[] { new Sprite("mark0"), new Sprite("mark1"), new Sprite("mark2") });
		// AmidaObj is deactivated last, after its children are created and handed to the GM.
		amida.SetActive(false);
	}

	static void Load()
	{
		Assert.Equal(new[] { 224, 225 }, Stage.Intro<GM_St17>(17, Scene, 225));
		Assert.True(Room.ToolB.RightBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
	}

	/// <summary>
	/// Takes the piggy bank from the lower bed shelf and ends by tapping slot 0 twice, as both
	/// tests need before Piggy0 can be tapped.
	/// </summary>
	static void Piggy()
	{
		Room.Tap("BedShelf");
		Room.Tap("BedShlefBottomClose");
		Room.Tap("Item0");
		Assert.Equal("item_piggybank_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(226, 2);
		Room.Slot(0);
		Room.Slot(0);
	}

	static void Screws()
	{
		Room.Tap("Kashitsuki");
		for(int i = 0; i < 4; i++) Room.Tap("Nail" + i);
	}

	static void Keys(params int[] keys) { foreach(var k in keys) Room.Tap("TenkeyBtn" + k); }

	[Fact]
	public void CoinUnscrewsTheCoverAndTheAmidaCodeGivesTheAdapter()
	{
		Load();
		Piggy();
		// Stage.Pick(2) comes before tapping Piggy0. In the second test, Pick(0) leaves Piggy1
		// hidden with no text, and only the Btn2 action lets Piggy0 open.
		Stage.Pick(2);
		Room.Tap("Piggy0");
		Stage.Shown(227, 2);
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Piggy1");
		Assert.Equal("item_coin_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(228, 0);
		Room.Slot(0);
		// With the coin selected, all four screws turn: Nail3 goes black and text 230 shows, after
		// which the cover opens with 231.
		Screws();
		Assert.Equal(new Color(0, 0, 0, 1), Room.Get("Nail3").GetComponent<SpriteRenderer>().color);
		Assert.Equal(230, Room.ToolB.OldTextNo);
		Room.Tap("KashitsukiCover");
		Assert.False(Room.Get("Nail0").activeSelf);
		Assert.Equal(231, Room.ToolB.OldTextNo);
		// Tapping keys 0, 1 and 2 once each solves the lock, with key 2 showing mark1.
		Keys(0, 1, 2);
		Assert.Equal("mark1", Room.Get("TenkeyBtn2").GetComponent<SpriteRenderer>().sprite.name);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBase").activeSelf);
		Room.Tap("Item1");
		Assert.Equal("item_adapta_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(232, 1);
		Stage.Clear(17);
	}

	[Fact]
	public void PiggyNeedsTheWarriorScrewsTheCoinAndEitherLastMarkOpens()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(225, 3);
		Piggy();
		Room.Tap("Piggy0");
		Stage.Pick(0);
		Room.Tap("Piggy0");
		Assert.False(Room.Get("Piggy1").activeSelf);
		Assert.False(Room.TextShown);
		Room.Button(Room.Get("Btn2"), () => Room.UI.ActionSelectBtnPush("Btn2"));
		Room.Tap("Piggy0");
		Stage.Shown(227, 2);
		Room.Slot(0);
		Room.Slot(0);
		Room.Tap("Piggy1");
		Stage.Shown(228, 0);

		// With the coin not selected, the screws stay tappable and text 229 shows instead.
		Screws();
		Assert.True(Room.Get("Nail0").GetComponent<Collider2D>().enabled);
		Stage.Shown(229, 1);
		Room.Slot(0);
		Screws();
		Stage.Shown(230, 1);
		// Reopening the humidifier before the cover is removed repeats text 230.
		Room.Tap("Kashitsuki");
		Stage.Shown(230, 1);
		Room.Tap("Kashitsuki");
		Room.Tap("KashitsukiCover");
		Room.Tap("Amida");
		Assert.Equal(134, Room.ToolB.OldTextNo);
		// Keys 3, 3, 0, 1 leave the lock unsolved, and a final tap on key 2 solves it. This is a
		// different sequence from the first test's 0, 1, 2.
		Keys(3, 3, 0, 1);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Keys(2);
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Room.Run(0.6f);
		Assert.True(Room.Get("Item1").GetComponent<Collider2D>().enabled);
		Room.Dismiss();
		// Once solved, the humidifier shows 231 and the amida replies 131–133.
		Room.Tap("Kashitsuki");
		Assert.Equal(231, Room.ToolB.OldTextNo);
		Room.Tap("Amida");
		Assert.InRange(Room.ToolB.OldTextNo, 131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
