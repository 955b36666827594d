using System.Linq;
using UnityEngine;
using Xunit;

public class St8Tests
{
	static GameObject Part(string name, Transform parent, bool on, params System.Type[] types)
	{
		var go = Room.Obj(name, parent, types);
		go.SetActive(on);
		return go;
	}

	static void Scene(GM_Base g)
	{
		var park = Room.ItemView("item_parasol_s").transform;
		var box = Room.ItemView("item_st8_box_s").transform;
		var ev = new[] { typeof(SpriteRenderer), typeof(Collider2D), typeof(GimmicEventBase) };
		Part("TenkeyBox", box, true, ev);
		var base_ = Part("TenkeyBase", box, false);
		var bar = Part("TenkeyBar", box, false);
		var open = Part("TenkeyOpen", box, false);
		var items = new[] { Room.Stage("Item0"), Room.Gimmick("Item1", "ToiletShelf0Up"), Part("Item2", open.transform, true, ev) };
		items[1].GetComponent<Collider2D>().enabled = false;
		foreach(var c in new[] { "ToiletShlefCover0", "ToiletShlefCover1" }) Room.Get(c).GetComponent<Collider2D>().enabled = false;
		g.Set("Shine", Stage.Objs<Animation>("Shine", 2)).Set("Item", items.Select(i => i.GetComponent<SpriteRenderer>()).ToArray())
			.Set("ItemParasolClose", Part("ParasolClose", park, true, ev)).Set("ItemParasolOpen", Part("ParasolOpen", park, false, ev))
			.Set("ToiletHimo", Room.Gimmick("ToiletHimo", "ToiletUp").GetComponent<SpriteRenderer>())
			.Set("TenkeyBox", Room.Get("TenkeyBox")).Set("TenkeyBase", base_).Set("TenkeyBar", bar).Set("TenkeyOpen", open)
			.Set("TenkeyBtn", Enumerable.Range(0, 4).Select(i => Part("TenkeyBtn" + i, base_.transform, true, ev).GetComponent<SpriteRenderer>()).ToArray());
		foreach(var c in new[] { "Orange", "Yellow", "Blue", "Pink" })
			g.Set("TenkeyBar" + c, Stage.Objs<SpriteRenderer>(c, 4, bar.transform));
	}

	static void Box()
	{
		Room.Tap("ToiletObj");
		Stage.Pick(1);
		Room.Tap("ToiletHimo");
		Room.Run(1.1f);
		Room.Dismiss();
		Room.Tap("ToiletShelf0");
		Room.Tap("ToiletShlefCover0");
		Room.Tap("Item1");
		Stage.Shown(169, 0);
		Room.Slot(1);
		Room.Slot(1);
		Room.Tap("TenkeyBox");
		Assert.True(Room.Get("TenkeyBase").activeSelf && Room.Get("TenkeyBar").activeSelf);
	}

	static void Code()
	{
		Stage.Press("TenkeyBtn0", 2);
		Stage.Press("TenkeyBtn2", 1);
		Stage.Press("TenkeyBtn3", 4);
		Assert.Equal(new[] { true, false, false, false }, Enumerable.Range(0, 4).Select(i => Room.Get("Pink" + i).GetComponent<SpriteRenderer>().enabled));
		Stage.Said(162, 164);
		Room.Run(0.6f);
	}

	[Fact]
	public void HeroPullsTheStringAndTheBarCodeOpensTheBox()
	{
		Assert.Equal(new[] { 165, 166 }, Stage.Intro<GM_St8>(8, Scene, 166));
		Assert.True(Room.ToolB.RightBtn.GetComponent<Collider2D>().enabled);
		Room.Tap("Item0");
		Assert.True(Room.View("item_parasol_s").activeSelf);
		Stage.Shown(167, 1);
		Box();
		Code();
		Room.Tap("Item2");
		Assert.Equal("item_detergent_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(170, 1);
		Stage.Clear(8);
	}

	[Fact]
	public void ParasolTogglesStringNeedsTheHeroAndBoxResetsUntilSolved()
	{
		Stage.Intro<GM_St8>(8, Scene, 166);
		Room.Tap("Item0");
		Room.Tap("ParasolClose");
		Assert.True(Room.Get("ParasolOpen").activeSelf);
		Stage.Shown(168, 2);
		Room.Slot(0);
		Room.Slot(0);
		Assert.Equal(168, Room.ToolB.OldTextNo);
		Room.Tap("ParasolOpen");
		Stage.Shown(167, 1);

		Room.Tap("ToiletObj");
		Room.Tap("ToiletHimo");
		Room.Run(1.1f);
		Assert.True(Room.Get("ToiletHimo").GetComponent<Collider2D>().enabled);
		Room.Dismiss();
		Box();
		Room.Tap("TenkeyBtn0");
		Room.Button(Room.ToolB.UpItemCloseBtn, Room.UI.GimmicItemUnDisp);
		Assert.True(Room.Get("TenkeyBox").activeSelf);
		Assert.False(Room.Get("TenkeyBase").activeSelf);
		Room.Slot(1);
		Room.Slot(1);
		Room.Tap("TenkeyBox");
		Stage.Press("TenkeyBtn0", 1);
		Stage.Press("TenkeyBtn2", 1);
		Stage.Press("TenkeyBtn3", 4);
		Room.Run(0.6f);
		Room.Dismiss();
		Room.Slot(1);
		Room.Slot(1);
		Stage.Said(162, 164);
		Assert.True(Room.Get("TenkeyOpen").activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}
}
