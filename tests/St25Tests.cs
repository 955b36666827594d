/*
 * Plays the last stage, 25, to both endings. Scene builds the post memo, a phone with twelve
 * buttons, the PC, the keypad and the sprites for both endings. Load plays intro 285..289 and
 * takes the memo and the phone into slots 0 and 1. A test dials a number on the phone, and the
 * right one starts a call whose texts Chain clicks through, after which Dial enters a four-wheel
 * code. 5729 leads to the happy ending, which records stage 25 as cleared in PlayerPrefs. 5728
 * leads to the bad ending, which records nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class St25Tests
{
	/// <summary>
	/// Each Load sets it from Room.GM, so the tests can press the ending buttons on the stage 25
	/// manager.
	/// </summary>
	static GM_St25 gm;
	/// <summary>
	/// Creates an object carrying component T and returns that component.
	/// </summary>
	static T R<T>(string n) where T : Component { return Room.Obj(n, null, typeof(T)).GetComponent<T>(); }
	static GameObject Off(string n, Transform p = null) { var o = Room.Obj(n, p); o.SetActive(false); return o; }
	/// <summary>
	/// Ending sprites start transparent and untouchable, so the tests can see them fade to alpha 1
	/// and their colliders turn on.
	/// </summary>
	static UI2DSprite Pic(string n)
	{
		var s = Room.Obj(n, null, typeof(UI2DSprite), typeof(Collider2D)).GetComponent<UI2DSprite>();
		s.GetComponent<Collider2D>().enabled = false;
		s.color = new Color(1, 1, 1, 0);
		return s;
	}

	static void Scene(GM_Base g)
	{
		var item = new[] { Room.Gimmick("Item0", "EntrancePostUp"), Room.Gimmick("Item1", "TvShelfUp") };
		item[0].GetComponent<SpriteRenderer>().enabled = item[0].GetComponent<Collider2D>().enabled = false;
		Room.Stage("PCOpen", "PCUp");
		Room.Gimmick("OKBtn", "TenkeyBase");
		var memo = Room.ItemView("item_st25_memo_s").transform;
		Room.ItemGimmick("MemoTop", memo.name);
		Room.ItemGimmick("MemoBottom", memo.name);
		var frame = Room.Obj("HappyFrame").transform;
		// Toolbar_T is found by tag here, and Dial later expects that tag to be gone. The phone
		// gets one button per character of 0123456789AC.
		g.Set("Toolbar_TObj", GameObject.FindGameObjectWithTag("Toolbar_T")).Set("Shine", Stage.Objs<Animation>("Shine", 1))
			.Set("Item", Array.ConvertAll(item, i => i.GetComponent<SpriteRenderer>())).Set("MemoObj", new[] { Room.Obj("MemoObj0", memo), Off("MemoObj1", memo) })
			.Set("PCBtn", Room.Gimmick("PCBtn", "PCUp")).Set("PCText", R<SpriteRenderer>("PCText"))
			.Set("TelephoneBase", Room.ItemView("item_sumaho_s")).Set("TelephoneBtn", "0123456789AC".Select(c => Room.ItemGimmick("TelephoneBtn" + c, "item_sumaho_s")).ToArray())
			.Set("TenkeyBase", Room.View("TenkeyBase")).Set("TenkeyBtn", Enumerable.Range(0, 4).Select(i => Room.Gimmick("TenkeyBtn" + i, "TenkeyBase")).ToArray())
			.Set("TenkeyNo", Stage.Objs<SpriteRenderer>("TenkeyNo", 4)).Set("TenkeySprite", Stage.Digits())
			.Set("ItemSumaho", item[1]).Set("Item1Dummy", Room.Obj("Item1Dummy")).Set("OpCollider", R<SpriteRenderer>("OpCollider")).Set("MAMUp", Off("MAMUp"))
			.Set("Mao", R<SpriteRenderer>("Mao")).Set("MaoTea", Stage.Objs<SpriteRenderer>("MaoTea", 2)).Set("Neet", R<SpriteRenderer>("NeetSit"))
			.Set("Neetkob", R<SpriteRenderer>("Neetkob")).Set("Game", R<SpriteRenderer>("Game")).Set("Happy", Pic("Happy"))
			.Set("HappyText", new[] { Room.Obj("HappyText0", frame), Off("HappyText1", frame), Off("HappyText2", frame) })
			.Set("HappyTitle", Off("HappyTitle")).Set("HappyFrame", frame.gameObject).Set("Bad", Pic("Bad")).Set("BadKob", Pic("BadKob")).Set("BadLogo", Pic("BadLogo")).Set("BadTitle", Pic("BadTitle"));
	}

	/// <summary>Intro 285..289, the memo behind the post cover (slot 0) and the phone on the TV shelf (slot 1).</summary>
	static void Load()
	{
		Assert.Equal(Enumerable.Range(285, 5), Stage.Intro<GM_St25>(25, Scene, 289));
		gm = (GM_St25)Room.GM;
		Assert.False(Room.Get("OpCollider").activeSelf);
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
		Room.Tap("EntrancePost");
		Room.Tap("PostCover");
		Room.Tap("Item0");
		Stage.Shown(290, 2);
		Room.Tap("TvShelf");
		Room.Tap("Item1");
		Assert.False(Room.Get("Item1Dummy").activeSelf);
		Stage.Shown(292, 0);
		Stage.Shown(293, 3);
	}

	/// <summary>
	/// Opens the phone view with two slot 1 taps, then presses one button per character of keys.
	/// </summary>
	static void Phone(string keys) { Room.Slot(1); Room.Slot(1); foreach(var k in keys) Room.Tap("TelephoneBtn" + k); }

	/// <summary>Closes each text in turn until last; returns them.</summary>
	static List<int> Chain(int last)
	{
		var seen = new List<int>();
		for(int i = 0; i < 80 && !seen.Contains(last); i++)
		{
			Room.Run(0.5f);
			if(Room.TextShown) { seen.Add(Room.ToolB.OldTextNo); Room.Dismiss(); }
		}
		return seen;
	}

	/// <summary>The call (294..298) leaves the dial up under text 134 with no close button; dials the code and presses OK.</summary>
	static void Dial(params int[] code)
	{
		// Once the right number is pressed, the call plays 294..298 on its own.
		Assert.Equal(Enumerable.Range(294, 5), Chain(298));
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Assert.False(Room.ToolB.TextCloseBtn.activeSelf);
		for(int k = 0; k < 4; k++) for(int i = 0; i < code[k]; i++) Room.Tap("TenkeyBtn" + k);
		Room.Tap("OKBtn");
		// After 3.2 s the keypad, the top toolbar and slot 0 are all gone, and the stage state is
		// 2.
		Room.Run(3.2f);
		Assert.False(Room.View("TenkeyBase").activeSelf || GameObject.FindGameObjectWithTag("Toolbar_T") != null || Room.ToolT.ItemBox[0].enabled);
		Assert.Equal(2, Room.ToolB.StageState);
	}

	[Fact]
	public void PhoneCallAndTheRightCodeLeadToTheHappyEndingWhichSaves()
	{
		Load();
		// The right number disables the phone buttons, empties slot 1 and raises the overlay.
		Phone("AAA1231C");
		Assert.False(Room.ToolT.ItemBox[1].enabled || Room.Get("TelephoneBtnA").GetComponent<Collider2D>().enabled);
		Assert.True(Room.Get("OpCollider").activeSelf);
		Dial(5, 7, 2, 9);
		// The happy route is 300, then 302..320, nineteen texts in all.
		Assert.Equal(new[] { 300 }.Concat(Enumerable.Range(302, 19)), Chain(320));
		Room.Run(2.1f);
		Assert.Equal(25, PlayerPrefs.GetInt("ClearStageNo"));
		Assert.Equal("clear", PlayerPrefs.GetString("ClearStage_25"));
		Assert.Equal(1f, Room.Get("Happy").GetComponent<UI2DSprite>().color.a);
		Assert.False(Room.Get("ClearBtn").GetComponent<Collider2D>().enabled);

		// Each Yes press through Room.Button must return true. After Yes2, ReviewFin reads Fin and
		// the title replaces the frame.
		Assert.True(Room.Button(Room.Get("HappyText0"), () => gm.YesBtnPush("Yes0")));
		Assert.True(Room.Button(Room.Get("HappyText2"), () => gm.YesBtnPush("Yes2")));
		Assert.Equal("Fin", PlayerPrefs.GetString("ReviewFin"));
		Assert.True(Room.Get("HappyTitle").activeSelf && !Room.Get("HappyFrame").activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void WrongNumbersResetAndAWrongCodeLeadsToTheBadEndingWithoutSaving()
	{
		Load();
		Room.Tap("Neet");
		Stage.Shown(293, 3);
		Room.Slot(0);
		Room.Slot(0);
		// The memo opens on 290 until MemoBottom is tapped, and on 291 after that.
		Assert.Equal(290, Room.ToolB.OldTextNo);
		Room.Tap("MemoBottom");
		Stage.Shown(291, 1);
		Room.Slot(0);
		Room.Slot(0);
		Stage.Shown(291, 1);

		// 9C, and AAA1232C with its last digit off, each give 299. An entry that still ends in
		// AAA1231C after earlier keys starts the call.
		Phone("9C");
		Stage.Shown(299, 1);
		Phone("AAA1232C");
		Stage.Shown(299, 1);
		Phone("AAA1231AAA1231C");
		Dial(5, 7, 2, 8);
		// The bad route is 301, 302..307, then 321..329, so the two endings share 302..307.
		Assert.Equal(new[] { 301 }.Concat(Enumerable.Range(302, 6)).Concat(Enumerable.Range(321, 9)), Chain(329));
		// After 5.5 s the bad ending has fully faded in and its title is touchable.
		Room.Run(5.5f);
		Assert.Equal(1f, Room.Get("Bad").GetComponent<UI2DSprite>().color.a);
		Assert.True(Room.Get("BadTitle").GetComponent<Collider2D>().enabled);
		Assert.False(Room.Get("MAMUp").activeSelf || Room.Get("Happy").GetComponent<Collider2D>().enabled);
		// The bad ending leaves ClearStageNo at 0 and writes no ClearStage_25 key.
		Assert.Equal(0, PlayerPrefs.GetInt("ClearStageNo"));
		Assert.False(PlayerPrefs.HasKey("ClearStage_25"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
