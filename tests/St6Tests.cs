using System.Linq;
using UnityEngine;
using Xunit;

public class St6Tests
{

	static void Scene(GM_Base g)
	{
		var items = new[] { Room.Gimmick("Item0", "KitchenSlide0Up"), Room.Gimmick("Item1", "EntranceBoxShoesUp") };
		Stage.Off(items[1]);
		Room.ItemGimmick("Zasshi", "item_zasshi_s");
		Room.ItemView("item_st6_memo_s");
		var slides = Enumerable.Range(0, 4).Select(i => Room.Obj("DummySlide" + i)).ToArray();
		foreach(var s in slides) s.SetActive(false);
		g.Set("Shine", Stage.Objs<Animation>("Shine", 1)).Set("Item", items.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("DummyZasshi", Room.Obj("DummyZasshi"))
			.Set("TenkeyBtn", Enumerable.Range(0, 4).Select(i => Room.Gimmick("TenkeyBtn" + i, "EntranceBoxShoesUp")).ToArray())
			.Set("DummySlide", slides).Set("DummyLogo", Stage.Objs<SpriteRenderer>("DummyLogo", 4)).Set("KitchenLogo", Stage.Objs<SpriteRenderer>("KitchenLogo", 4))
			.Set("TenkeyNo", Stage.Objs<SpriteRenderer>("TenkeyNo", 4)).Set("TenkeySprite", Stage.Digits());
	}

	static void Load() { Assert.Equal(new[] { 147 }, Stage.Intro<GM_St6>(6, Scene, 147)); }

	[Fact]
	public void HeroCutsTheMagazineAndTheMemoCodeOpensTheShoeBox()
	{
		Load();
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
		Room.Tap("KitchenSlide0");
		Room.Tap("Item0");
		Assert.False(Room.Get("DummyZasshi").activeSelf);
		Stage.Shown(148, 1);
		Room.Slot(0);
		Room.Slot(0);
		Stage.Pick(1);
		Room.Tap("Zasshi");
		Assert.Equal("item_st6_memo_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(149, 2);

		Room.Tap("EntranceBoxShoes");
		Stage.Press("TenkeyBtn0", 6);
		Stage.Press("TenkeyBtn2", 7);
		Stage.Press("TenkeyBtn3", 2);
		Assert.Equal("no7", Room.Get("TenkeyNo2").GetComponent<SpriteRenderer>().sprite.name);
		Stage.Said(131, 133);
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBtn0").activeSelf || Room.Get("BoxShoesCover1").activeSelf);
		Room.Tap("Item1");
		Assert.Equal("item_zoukin_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(150, 0);
		Stage.Clear(6);
	}

	[Fact]
	public void OnlyTheHeroCutsAndTheDialsWrapBeforeTheCodeCounts()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(147, 3);
		Room.Tap("KitchenSlide0");
		Room.Tap("KitchenSlideDoor0");
		Assert.True(Room.Get("DummySlide0").activeSelf);
		Assert.False(Room.Get("KitchenLogo0").GetComponent<SpriteRenderer>().enabled || Room.Get("DummyLogo0").GetComponent<SpriteRenderer>().enabled);
		Room.Tap("KitchenSlideDoor0");
		Assert.False(Room.Get("DummySlide0").activeSelf);
		Room.Tap("Item0");
		Room.Tap("Zasshi");
		Stage.Pick(0);
		Room.Tap("Zasshi");
		Assert.Equal("item_zasshi_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.Equal(148, Room.ToolB.OldTextNo);
		Room.Dismiss();

		Room.Tap("EntranceBoxShoes");
		Stage.Said(134, 134);
		Room.Tap("TenkeyBtn1");
		Stage.Press("TenkeyBtn0", 6);
		Stage.Press("TenkeyBtn2", 7);
		Stage.Press("TenkeyBtn3", 2);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Stage.Press("TenkeyBtn1", 9);
		Assert.Equal("no0", Room.Get("TenkeyNo1").GetComponent<SpriteRenderer>().sprite.name);
		Stage.Said(131, 133);
		Room.Run(0.6f);
		Room.Dismiss();
		Room.Tap("EntranceBoxShoes");
		Stage.Said(131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
