// Test helper for the stage tests: the intro, texts, action picks and the clear every stage goes
// through, and the parts many stages build (numbered objects, dials, digit sprites, shines).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public static class Stage
{
	/// <summary>Loads stage n and closes its texts (as the close button does) until text last is closed; returns the texts seen.</summary>
	internal static List<int> Intro<T>(int n, System.Action<GM_Base> scene, int last)
	{
		Unity.Reset();
		Room.Load("st" + n, typeof(T), scene);
		var seen = new List<int>();
		for(int i = 0; i < 80 && !(seen.Count > 0 && seen[seen.Count - 1] == last); i++)
		{
			Room.Run(0.5f);
			if(Room.TextShown) { seen.Add(Room.ToolB.OldTextNo); Room.Dismiss(); }
		}
		return seen;
	}
	/// <summary>Asserts text no is showing (with speaker chara when given), then closes it.</summary>
	internal static void Shown(int no, int chara = -1)
	{
		Room.Run(0.6f);
		Assert.True(Room.TextShown);
		Assert.Equal(no, Room.ToolB.OldTextNo);
		if(chara >= 0) Assert.True(Room.ToolB.Chara[chara].gameObject.activeSelf);
		Room.Dismiss();
	}
	/// <summary>Opens the action picker, lets its slide-in end and picks action btn.</summary>
	internal static void Pick(int btn, System.Action open = null, System.Action picked = null)
	{
		Room.Button(Room.Get("ActionIconBox"), open ?? Room.UI.ActionBtnPush);
		Room.Run(0.4f);
		Room.Get("ActionSelectBtns").SendMessage("SlidInEnd");
		Assert.True(Room.Button(Room.Get("Btn" + btn), () => { Room.UI.ActionSelectBtnPush("Btn" + btn); picked?.Invoke(); }));
	}
	/// <summary>After the last text closed: the clear button fades in and its tap saves stage n.</summary>
	internal static void Clear(int n)
	{
		var btn = Room.Get("ClearBtn");
		Assert.False(btn.GetComponent<Collider2D>().enabled);
		Room.Run(1.6f);
		Assert.True(Room.Button(btn, Room.UI.ClearBtnPush));
		Room.Run(0.5f);
		Assert.Equal(n, PlayerPrefs.GetInt("ClearStageNo"));
		Assert.Equal("clear", PlayerPrefs.GetString("ClearStage_" + n));
		Assert.True(Room.Get("Rectangle").activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}
	/// <summary>n objects name0..name(n-1) with a T each, under parent when given.</summary>
	internal static T[] Objs<T>(string name, int n, Transform parent = null) where T : Component
	{
		return Enumerable.Range(0, n).Select(i => Room.Obj(name + i, parent, typeof(T)).GetComponent<T>()).ToArray();
	}
	/// <summary>Taps the named gimmick the given times.</summary>
	internal static void Press(string name, int times) { for(int i = 0; i < times; i++) Room.Tap(name); }
	/// <summary>Asserts a text numbered from..to is showing.</summary>
	internal static void Said(int from, int to) { Assert.True(Room.TextShown); Assert.InRange(Room.ToolB.OldTextNo, from, to); }
	/// <summary>Turns a gimmick's sprite and collider off, as it starts hidden in the scene.</summary>
	internal static SpriteRenderer Off(GameObject go)
	{
		var r = go.GetComponent<SpriteRenderer>();
		r.enabled = go.GetComponent<Collider2D>().enabled = false;
		return r;
	}
	/// <summary>The stage's Shine0..Shine(n-1) animations.</summary>
	internal static Animation[] Shines(int n)
	{
		var a = new Animation[n];
		for(int i = 0; i < n; i++) a[i] = Room.Obj("Shine" + i, null, typeof(Animation)).GetComponent<Animation>();
		return a;
	}
	/// <summary>Digit sprites no0..no(n-1).</summary>
	internal static Sprite[] Digits(int n = 10) { return Enumerable.Range(0, n).Select(i => new Sprite("no" + i)).ToArray(); }
	/// <summary>Dial digit sprites tenkey0..9, shared so a test can compare a dial's sprite.</summary>
	internal static Sprite[] DialDigits = Enumerable.Range(0, 10).Select(i => new Sprite("tenkey" + i)).ToArray();
	/// <summary>The three dials (TenkeyBtn0-2, TenkeyNo0-2) in the close-up view, and the digit sprites.</summary>
	internal static GM_Base Dials(GM_Base g, string view)
	{
		return g.Set("TenkeyBtn", Enumerable.Range(0, 3).Select(i => Room.Gimmick("TenkeyBtn" + i, view)).ToArray())
			.Set("TenkeyNo", Objs<SpriteRenderer>("TenkeyNo", 3, Room.View(view).transform)).Set("TenkeySprite", DialDigits);
	}
}
