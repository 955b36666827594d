using System.Linq;
using UnityEngine;
using Xunit;

public class St7Tests
{
	static void Scene(GM_Base g)
	{
		var keys = new[] { "TenkeyBtn0", "TenkeyBtn1", "TenkeyBtn2", "TenkeyOpen", "Item1" }.Select(n => Room.ItemGimmick(n, "item_st7box_s")).ToArray();
		keys[3].SetActive(false);
		keys[4].GetComponent<SpriteRenderer>().SetColor(0);
		keys[4].GetComponent<Collider2D>().enabled = false;
		var items = new[] { Room.Gimmick("Item0", "EntranceShelfUp"), keys[4], Room.Gimmick("Item2", "ToiletShelf0Up") };
		items[2].GetComponent<Collider2D>().enabled = false;
		foreach(var c in new[] { "ToiletShlefCover0", "ToiletShlefCover1" }) Room.Get(c).GetComponent<Collider2D>().enabled = false;
		var smoke = Stage.Objs<SpriteRenderer>("BathWallSmoke", 2);
		smoke[0].gameObject.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
		smoke[0].gameObject.AddComponent<st7_SmokeSwipe>().Set("GM", g);
		g.Set("Shine", Stage.Objs<Animation>("Shine", 2)).Set("Item", items.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("BathWallSmokeObj", smoke).Set("TenkeyBase", Room.Obj("TenkeyBase", Room.ItemView("item_st7box_s").transform)).Set("TenkeyOpen", keys[3])
			.Set("TenkeyBtn", keys.Take(3).Select(k => k.GetComponent<SpriteRenderer>()).ToArray())
			.Set("ToiletKeyLock", Room.Gimmick("ToiletKeyLock", "ToiletShelf0Up").GetComponent<SpriteRenderer>())
			.Set("BathWallHint", Stage.Objs<SpriteRenderer>("BathWallHint", 1)[0]);
	}

	static GameObject Load()
	{
		Assert.Equal(new[] { 151 }, Stage.Intro<GM_St7>(7, Scene, 151));
		return Room.Get("BathWallSmoke0");
	}

	static void Unlock()
	{
		Stage.Press("TenkeyBtn0", 6);
		Stage.Press("TenkeyBtn1", 9);
		Stage.Press("TenkeyBtn2", 3);
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBase").activeSelf);
		Stage.Said(157, 157);
	}

	[Fact]
	public void SteamWipedColourBoxMagickedAndKeyOpensTheToiletShelf()
	{
		var smoke = Load();
		Room.Swipe(smoke, 0.8f, 1.6f, 0.8f, 0f);
		Room.Run(1.1f);
		Assert.Equal(0f, smoke.GetComponent<SpriteRenderer>().color.a);
		Stage.Shown(155);
		Room.Tap("EntranceShelf");
		Room.Tap("Item0");
		Assert.Equal(156, Room.ToolB.OldTextNo);
		Unlock();
		Stage.Pick(0);
		Room.Tap("TenkeyOpen");
		Room.Run(1.1f);
		Room.Tap("Item1");
		Assert.Equal("item_st7key_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(159, 0);

		Room.Tap("ToiletShelf0");
		Room.Slot(0);
		Room.Tap("ToiletKeyLock");
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Room.Run(1.1f);
		Stage.Said(162, 164);
		Room.Tap("ToiletShlefCover0");
		Room.Tap("Item2");
		Assert.Equal("item_toiretbrush_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(161, 2);
		Stage.Clear(7);
	}

	[Fact]
	public void HalfSwipesAddUpAndTheBoxAndLockWaitForTheirTurn()
	{
		var smoke = Load();
		Room.Swipe(smoke, 1.6f);
		Room.Tap("BathWall");
		Stage.Said(152, 154);
		Room.Dismiss();
		Room.Swipe(smoke, -1.6f);
		Room.Run(1.1f);
		Stage.Shown(155);
		Room.Tap("BathWall");
		Stage.Shown(155);

		Room.Tap("ToiletShelf0");
		Room.Tap("ToiletKeyLock");
		Assert.True(Room.Get("ToiletKeyLock").GetComponent<Collider2D>().enabled);
		Stage.Shown(160, 1);

		Room.Tap("EntranceShelf");
		Room.Tap("Item0");
		Stage.Shown(156, 0);
		Room.Slot(0);
		Room.Slot(0);
		Assert.Equal(156, Room.ToolB.OldTextNo);
		Unlock();
		Room.Dismiss();
		Room.Slot(0);
		Room.Slot(0);
		Stage.Said(157, 157);
		Stage.Pick(1);
		Room.Tap("TenkeyOpen");
		Room.Run(1.1f);
		Assert.False(Room.Get("Item1").GetComponent<Collider2D>().enabled);
		Room.Button(Room.Get("Btn0"), () => Room.UI.ActionSelectBtnPush("Btn0"));
		Room.Tap("TenkeyOpen");
		Room.Run(1.1f);
		Stage.Shown(158, 1);
		Room.Slot(0);
		Room.Slot(0);
		Assert.True(Room.View("item_st7box_s").activeSelf);
		Assert.False(Room.TextShown);
		Assert.Empty(EngineHost.Exceptions);
	}
}
