/*
 * Plays the st7 room through Room's helpers: furniture taps and their text, open and close
 * gimmicks, close-ups and their partner views, item slots, the action picker, background arrows,
 * the menu and hint with their ads, links, scene buttons, the clear sequence, and the interstitial
 * on resume. St7 runs inside the scene builder to add the stage's own gimmicks and views. Load
 * then dismisses the intro text and gives the four openers an empty DownEvent. Each test starts
 * with Unity.Reset and sets PlayerPrefs before Load, so earlier tests leave nothing behind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests
{
	// GM_St7 binds these beyond GM_Base's names; the rest are this test's own close-up pairs and item views.
	static void St7(GM_Base gm)
	{
		// These five gimmicks live inside the item close-up item_st7box_s, not in a room view.
		foreach(var n in new[] { "TenkeyBtn0", "TenkeyBtn1", "TenkeyBtn2", "TenkeyOpen", "Item1" }) Room.ItemGimmick(n, "item_st7box_s");
		Room.Gimmick("ToiletKeyLock", "ToiletShelf0Up");
		Room.Gimmick("Item2", "ToiletShelf0Up");
		Room.Gimmick("Item0", "EntranceShelfUp");
		Room.Stage("Drawer", "DrawerShelf");
		// DrawerBottomBtn sits in the DrawerShelf close-up and opens DrawerBottom, giving a
		// close-up inside a close-up. Box and BoxTenkey repeat the shape, and the partner test
		// walks both pairs.
		Room.Gimmick("DrawerBottomBtn", "DrawerShelf").GetComponent<GimmicEventBase>().Set("UpObj", Room.View("DrawerBottom"));
		Room.Stage("Box", "BoxTenkeyUp");
		Room.Gimmick("BoxTenkeyBtn", "BoxTenkeyUp").GetComponent<GimmicEventBase>().Set("UpObj", Room.View("BoxTenkey"));
		// Item views for ItemGet to open by sprite name.
		Room.ItemView("item_a");
		Room.ItemView("item_b");
	}

	/// <summary>
	/// Room.Load returns while the intro text is still typing. Dismiss closes it so that taps reach
	/// the room; pass false to keep it.
	/// </summary>
	static GM_Base Load(bool dismissIntro = true)
	{
		var gm = Room.Load("st7", typeof(GM_St7), St7);
		if(dismissIntro) Room.Dismiss();
		// A stage's Start wires its own openers like these.
		foreach(var n in new[] { "Drawer", "DrawerBottomBtn", "Box", "BoxTenkeyBtn" })
			Room.Get(n).GetComponent<GimmicEventBase>().DownEvent = () => {};
		return gm;
	}

	/// <summary>
	/// Checks activeSelf only, so an object can count as on while its close-up view is hidden.
	/// </summary>
	static bool On(string name) { return Room.Get(name).activeSelf; }
	static bool ViewOn(string name) { return Room.View(name).activeSelf; }
	/// <summary>
	/// The AdManager's live call list; clearing it lets a test look only at calls made after that
	/// point.
	/// </summary>
	static System.Collections.Generic.List<string> Ads { get { return AdManager.Instance.Calls; } }

	[Fact]
	public void FurnitureTapTypesOneOfThreeLinesAndTapsFinishThenClose()
	{
		Unity.Reset();
		Load();
		Assert.True(Room.ToolB.LeftBtn.activeSelf && Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled);
		// Draws n in 66 to 68, since the integer Random.Range excludes its maximum. Seeding 5
		// again afterwards restores the generator, so the sofa tap draws the same n and speaker
		// Chara[n - 66].
		EngineHost.Seed(5);
		int n = Random.Range(66, 69);
		EngineHost.Seed(5);
		var line = Room.UI.GetComponent<NGUI_Text>().Line(n);

		// A piece off the tap layers just above the sofa takes the tap: nothing below it answers.
		var cover = Unity.Make("Cover", null, typeof(Collider2D));
		// Input.taplayers is 1 in Room.Build, while the cover sits on layer 5.
		cover.layer = 5;
		cover.GetComponent<Collider2D>().size = new Vector2(0.02f, 0.02f);
		cover.transform.position = Room.Get("Sofa").transform.position + new Vector3(0, 0.3f, 0);
		Room.Tap(cover);
		Assert.False(Room.TextShown);
		Room.Tap("Sofa");
		Assert.True(Room.ToolB.Text.gameObject.activeSelf);
		Assert.True(Room.ToolB.Chara[n - 66].gameObject.activeSelf);
		Assert.False(Room.ToolB.LeftBtn.activeSelf);
		// Typing adds one character per 0.03 s step, so two steps show the first two characters.
		EngineHost.Step(0.03f);
		Assert.Equal(line.Substring(0, 1), Room.ToolB.Text.text);
		EngineHost.Step(0.03f);
		Assert.Equal(line.Substring(0, 2), Room.ToolB.Text.text);

		// The first close tap only completes the line, and 0.1 s of running changes nothing more.
		// The second tap closes the text and brings back both arrows.
		Room.CloseText();
		Assert.Equal(line, Room.ToolB.Text.text);
		Assert.True(Room.TextShown);
		Room.Run(0.1f);
		Assert.Equal(line, Room.ToolB.Text.text);
		Room.CloseText();
		Assert.False(Room.TextShown);
		Assert.False(Room.ToolB.TextCloseBtn.activeSelf);
		Assert.True(Room.ToolB.LeftBtn.activeSelf && Room.ToolB.RightBtn.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DrawersCoversAndDoorsOpenAndCloseAsWired()
	{
		Unity.Reset();
		Load();
		Room.Tap("PCTable");
		Assert.True(ViewOn("PCTableUp"));
		Assert.False(On("PCTableOpen"));
		// Opening shows PCTableOpen and turns off PCTableClose's collider. Tapping Open reverses
		// both.
		Room.Tap("PCTableClose");
		Assert.True(On("PCTableOpen"));
		Assert.False(Room.Get("PCTableClose").GetComponent<Collider2D>().enabled);
		Assert.Contains("引き出し", AudioController.Played);
		Room.Tap("PCTableOpen");
		Assert.False(On("PCTableOpen"));
		Assert.True(Room.Get("PCTableClose").GetComponent<Collider2D>().enabled);

		Room.Tap("TvShelf");
		Room.Tap("TvShlefTopColse");
		Assert.True(On("TvShlefTopOpen") && !On("TvShlefTopColse"));
		Room.Tap("TvShlefTopOpen");
		Assert.True(!On("TvShlefTopOpen") && On("TvShlefTopColse"));

		Room.Tap("EntranceBoxShoes");
		// The first tap hides cover 0. The second tap finds nothing to hit, so cover 0 stays
		// hidden and cover 1 stays shown.
		Room.Tap("BoxShoesCover0");
		Assert.False(On("BoxShoesCover0"));
		Room.Tap("BoxShoesCover0");
		Assert.False(On("BoxShoesCover0"));
		Assert.True(On("BoxShoesCover1"));

		Room.Tap("ToiletObj");
		var open = Room.Get("ToiletOpenGimmic").GetComponent<SpriteRenderer>();
		// ToiletBase toggles two things together: the ToiletOpenGimmic renderer, which Room.Build
		// makes disabled, and whether ToiletClose is active.
		Room.Tap("ToiletBase");
		Assert.True(open.enabled && !On("ToiletClose"));
		Room.Tap("ToiletBase");
		Assert.True(!open.enabled && On("ToiletClose"));

		Room.Tap("KitchenReizoko");
		var top = Room.Get("ReizokoTop").GetComponent<SpriteRenderer>();
		// The top door toggles its own renderer, not its active state, so it stays tappable to
		// close again.
		Room.Tap("ReizokoTop");
		Assert.False(top.enabled);
		Assert.Contains("電子レンジ", AudioController.Played);
		Room.Tap("ReizokoTop");
		Assert.True(top.enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CloseUpsOpenCloseAndRedisplayTheirPartner()
	{
		Unity.Reset();
		Load();
		// Opening a close-up shows the view and its close button, hides the arrows, sets
		// gimmic_up_flg and GimmicName, and ends the ad list by swapping the lower banner for the
		// close-up banner.
		Room.Tap("Drawer");
		Assert.True(ViewOn("DrawerShelf"));
		Assert.True(Room.ToolB.UpCloseBtn.activeSelf);
		Assert.False(Room.ToolB.LeftBtn.activeSelf);
		Assert.True(Room.UI.gimmic_up_flg);
		Assert.Equal("DrawerShelf", Room.GM.GimmicName);
		Assert.Equal(new[] { "BannerHide:下段バナー", "BannerShow:アップ画面バナー" }, Ads.Skip(Ads.Count - 2));

		// Closing undoes each step: GimmicName becomes empty and the close-up banner is hidden
		// last.
		Room.Button(Room.ToolB.UpCloseBtn, Room.UI.GimmicUnDisp);
		Assert.False(ViewOn("DrawerShelf"));
		Assert.False(Room.ToolB.UpCloseBtn.activeSelf);
		Assert.True(Room.ToolB.LeftBtn.activeSelf);
		Assert.False(Room.UI.gimmic_up_flg);
		Assert.Equal("", Room.GM.GimmicName);
		Assert.Equal("BannerHide:アップ画面バナー", Ads.Last());

		// Each row gives the opener, the inner button, the inner view and the outer view. Closing
		// the inner view returns to the outer one with the close button still up; a second close
		// leaves it.
		foreach(var pair in new[] { new[] { "Drawer", "DrawerBottomBtn", "DrawerBottom", "DrawerShelf" }, new[] { "Box", "BoxTenkeyBtn", "BoxTenkey", "BoxTenkeyUp" } })
		{
			Room.Tap(pair[0]);
			Room.Tap(pair[1]);
			Assert.True(ViewOn(pair[2]));
			Assert.False(ViewOn(pair[3]));
			Room.Button(Room.ToolB.UpCloseBtn, Room.UI.GimmicUnDisp);
			Assert.True(ViewOn(pair[3]) && !ViewOn(pair[2]));
			Assert.True(Room.ToolB.UpCloseBtn.activeSelf);
			Assert.Equal(pair[3], Room.GM.GimmicName);
			Room.Button(Room.ToolB.UpCloseBtn, Room.UI.GimmicUnDisp);
			Assert.False(ViewOn(pair[3]));
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ItemsFillSlotsAndSlotTapsSelectViewAndDeselect()
	{
		Unity.Reset();
		Load();
		var t = Room.ToolT;
		// ItemGet fills the first empty slot and opens the item close-up, so item_b lands in slot
		// 1.
		Room.UI.ItemGet("item_a");
		Assert.True(t.ItemBox[0].enabled);
		Assert.Equal("item_a", t.ItemBox[0].spriteName);
		Assert.True(ViewOn("item_a") && Room.ToolB.UpItemCloseBtn.activeSelf);
		Assert.Equal("item_a", Room.GM.GimmicItemName);
		Room.Button(Room.ToolB.UpItemCloseBtn, Room.UI.GimmicItemUnDisp);
		Assert.False(ViewOn("item_a"));
		Assert.Equal("", Room.GM.GimmicItemName);
		Room.UI.ItemGet("item_b");
		Assert.Equal("item_b", t.ItemBox[1].spriteName);
		Room.Button(Room.ToolB.UpItemCloseBtn, Room.UI.GimmicItemUnDisp);

		// Three taps cycle a slot: select (item_box_on and ItemPushFlg), then view (ItemUpFlg),
		// then deselect with both flags cleared.
		Room.Slot(0);
		Assert.Equal("item_box_on", t.UseItemBox[0].spriteName);
		Assert.True(t.ItemPushFlg[0] && !ViewOn("item_a"));
		Room.Slot(0);
		Assert.True(ViewOn("item_a") && t.ItemUpFlg[0]);
		Room.Slot(0);
		Assert.Equal("item_box_off", t.UseItemBox[0].spriteName);
		Assert.False(t.ItemPushFlg[0] || t.ItemUpFlg[0]);
		Room.Button(Room.ToolB.UpItemCloseBtn, Room.UI.GimmicItemUnDisp);

		// Selecting slot 1 deselects slot 0, so only one slot is selected at a time.
		Room.Slot(0);
		Room.Slot(1);
		Assert.Equal("item_box_off", t.UseItemBox[0].spriteName);
		Assert.False(t.ItemPushFlg[0]);
		Assert.True(t.ItemPushFlg[1]);

		// An item view opened over a close-up hides that close-up. Closing the item view restores
		// it with its close button.
		Room.Tap("Drawer");
		Room.Slot(1);
		Assert.True(ViewOn("item_b") && !ViewOn("DrawerShelf"));
		Room.Button(Room.ToolB.UpItemCloseBtn, Room.UI.GimmicItemUnDisp);
		Assert.True(ViewOn("DrawerShelf") && Room.ToolB.UpCloseBtn.activeSelf && !ViewOn("item_b"));

		// Deleting clears the slot's sprite name to empty. A tap on the empty slot either doesn't
		// run or selects nothing, and the next ItemGet reuses slot 0.
		Room.UI.ItemDelete("item_a");
		Assert.False(t.ItemBox[0].enabled);
		Assert.Equal("", t.SpriteName[0]);
		Assert.False(Room.Slot(0) && t.ItemPushFlg[0]);
		Room.UI.ItemGet("item_b");
		Assert.Equal("item_b", t.ItemBox[0].spriteName);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ActionPickerSlidesInChoosesAHeroAndSlidesOut()
	{
		Unity.Reset();
		Load();
		var icon = Room.Get("ActionIconBox");
		var btn0 = Room.Get("Btn0");
		// ActionBtnPush shows the picker and plays the slide-in. The buttons stay disabled until
		// the SlidInEnd message, which is sent by hand in place of the animation event.
		Room.Button(icon, Room.UI.ActionBtnPush);
		Assert.True(Room.Get("ActionSelect").activeSelf && Room.Get("ActionText").activeSelf && Room.UI.ActionCollider.activeSelf);
		var anime = Room.Get("ActionSelectBtns");
		Assert.Equal("SlideInActionSelect", anime.GetComponent<Animation>().played.Last());
		Assert.False(btn0.GetComponent<Collider2D>().enabled);
		Room.Run(0.4f);
		Assert.Equal(1f, btn0.GetComponent<UI2DSprite>().color.a);
		anime.SendMessage("SlidInEnd");
		Assert.True(btn0.GetComponent<Collider2D>().enabled && Room.Get("ActionCloseBtn").GetComponent<Collider2D>().enabled);

		// Picking Btn0 sets action_item, item_icon0 and the highlighted frame. Picking Btn1 moves
		// the highlight; picking Btn1 again clears the choice and the icon.
		Room.Button(btn0, () => Room.UI.ActionSelectBtnPush("Btn0"));
		Assert.True(Room.UI.action_item);
		Assert.Equal("item_icon0", Room.UI.action_name);
		Assert.Contains("魔法", Room.Get("ActionText").GetComponent<UILabel>().text);
		Assert.Equal("up_chara_frame1", btn0.GetComponent<UI2DSprite>().sprite2D.name);
		Room.Button(Room.Get("Btn1"), () => Room.UI.ActionSelectBtnPush("Btn1"));
		Assert.Equal("item_icon1", Room.UI.action_name);
		Assert.Equal("up_chara_frame0", btn0.GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Contains("剣", Room.Get("ActionText").GetComponent<UILabel>().text);
		Room.Button(Room.Get("Btn1"), () => Room.UI.ActionSelectBtnPush("Btn1"));
		Assert.False(Room.UI.action_item);
		Assert.Equal("", Room.UI.action_name);
		Assert.Equal("item_box_off", icon.GetComponent<UISprite>().spriteName);

		// A second push slides the picker out and disables the buttons and icon until SlidOutEnd.
		// After that the window alpha is 1 again and the icon's collider is back on.
		Room.Button(icon, Room.UI.ActionBtnPush);
		Assert.Equal("SlideOutActionSelect", anime.GetComponent<Animation>().played.Last());
		Assert.False(btn0.GetComponent<Collider2D>().enabled || icon.GetComponent<Collider2D>().enabled);
		Room.Run(0.5f);
		anime.SendMessage("SlidOutEnd");
		Assert.False(Room.Get("ActionSelect").activeSelf || Room.Get("ActionText").activeSelf || Room.UI.ActionCollider.activeSelf);
		Assert.Equal(1f, Room.Get("ActionTexWindow0").GetComponent<UI2DSprite>().color.a);
		Assert.True(icon.GetComponent<Collider2D>().enabled);
		Assert.Empty(EngineHost.Exceptions);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ArrowsStepThroughSixBackgroundsWithWrapAround()
	{
		Unity.Reset();
		Load();
		// Room.Build puts BG i at x = 20i, so bg[0] starts at the centre point.
		var bg = Enumerable.Range(0, 6).Select(i => GameObject.FindGameObjectWithTag("BG" + i).transform).ToArray();
		var centre = bg[0].position;
		var place = Room.Get("Place").GetComponent<UI2DSprite>();
		System.Action<string> arrow = name => Room.Button(name == "RightBtn" ? Room.ToolB.RightBtn : Room.ToolB.LeftBtn, () => Room.UI.StageArrow(name));

		// One right step brings bg[1] to the centre and moves bg[0] to x 20. From 1, two left
		// steps reach 0 and then wrap to 5; a right step from 5 wraps back to 0.
		arrow("RightBtn");
		Assert.Equal(centre, bg[1].position);
		Assert.Equal(new Vector3(20, 0, 10), bg[0].position);
		Assert.Equal("place1", place.sprite2D.name);
		Assert.Contains("移動音", AudioController.Played);
		arrow("LeftBtn");
		arrow("LeftBtn");
		Assert.Equal(5, Room.ToolB.StageState);
		Assert.Equal(centre, bg[5].position);
		Assert.Equal("place5", place.sprite2D.name);
		arrow("RightBtn");
		Assert.Equal(0, Room.ToolB.StageState);
		Assert.Equal(centre, bg[0].position);
		Assert.NotEqual(centre, bg[5].position);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void MenuShowsAdsAndRollsTheInterstitialAndHintPageShowsTheWebView()
	{
		Unity.Reset();
		// With the rate at 100, opening the menu shows the interstitial on this open.
		PlayerPrefs.SetInt("interstitialmenurate", 100);
		PlayerPrefs.SetString("interstitialmode", "nend,goodad");
		Load();
		Assert.Equal(new[] { "BannerShow:下段バナー", "BannerShow:上段バナー" }, Ads.Take(2));
		// The first two calls come from the load and are cleared before the menu opens.
		Ads.Clear();
		Room.Button(Room.ToolT.MenuBtn, Room.UI.MenuDisp);
		Assert.Equal(new[] { "BannerHide:下段バナー", "BannerHide:上段バナー", "RectangleShow:メニュー", "GoodAdShow" }, Ads);
		Assert.True(Room.Get("Menu").activeSelf && GameObject.FindGameObjectWithTag("MenuCollider") != null);

		Ads.Clear();
		var web = GameObject.Find("webViewObjectHint").GetComponent<WebViewObject>();
		Assert.Equal(ServerExamination.BaseURL + "/hint.php?os=android&stage=7&adenable=adon", web.url);
		// The hint page hides the menu close button and the menu rectangle, and sends one request
		// to hint_update.php.
		Room.Button(Room.ToolT.BtnHint, Room.UI.HintDisp);
		Assert.True(Room.Get("Hint").activeSelf && web.visible && GameObject.FindGameObjectWithTag("HintCollider") != null);
		Assert.False(Room.Get("MenuCloseBtn").activeSelf);
		Assert.Equal("RectangleHide:メニュー", Ads.Single());
		var log = Assert.Single(WWW.Requests);
		Assert.Equal(ServerExamination.BaseURL + "hint_update.php", log.url);
		Room.Button(Room.Get("BtnHintClose"), Room.UI.HintUnDisp);
		Assert.False(Room.Get("Hint").activeSelf || web.visible);
		Assert.True(Room.Get("MenuCloseBtn").activeSelf);
		Room.Button(Room.Get("MenuCloseBtn"), Room.UI.MenuUnDisp);
		Assert.False(Room.Get("Menu").activeSelf);
		Assert.Equal(new[] { "RectangleHide:メニュー", "RectangleShow:メニュー", "BannerShow:下段バナー", "BannerShow:上段バナー", "RectangleHide:メニュー" }, Ads);
		// Shown a second time, the hint keeps the loaded view.
		((AdWebViewHint)Room.ToolT.Get("hintview")).HintShow(7);
		Room.UI.HintDisp();
		Assert.True(web.visible);

		// Over a close-up the close-up banner goes; ads off: no rectangle and no interstitial.
		Unity.Reset();
		PlayerPrefs.SetString("adenable", "adoff");
		PlayerPrefs.SetInt("interstitialmenurate", 100);
		PlayerPrefs.SetString("interstitialmode", "nend,goodad");
		Load();
		Room.Tap("Drawer");
		Ads.Clear();
		Room.Button(Room.ToolT.MenuBtn, Room.UI.MenuDisp);
		Assert.Equal(new[] { "BannerHide:アップ画面バナー", "BannerHide:上段バナー" }, Ads);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LinksOpenTheirPagesAndSceneButtonsLoadAfterTheFade()
	{
		Unity.Reset();
		PlayerPrefs.SetString("lineurl", "http://app.example/dl");
		PlayerPrefs.SetString("reviewurl", "http://store.example/review");
		Load();
		// Each link button opens its page. The mail subject is escaped, and the last button opens
		// a fixed address rather than one from PlayerPrefs.
		Room.UI.BtnReportPush();
		Assert.StartsWith("mailto:support@app.example?subject=", EngineHost.OpenedURLs.Last());
		Assert.EndsWith(System.Uri.EscapeDataString("不具合報告") + "ver103", EngineHost.OpenedURLs.Last());
		Room.UI.BtnLinePush();
		Assert.Equal("http://line.me/R/msg/text/?", EngineHost.OpenedURLs.Last().Substring(0, 27));
		Assert.Contains("http://app.example/dl", System.Net.WebUtility.UrlDecode(EngineHost.OpenedURLs.Last().Substring(27)));
		Room.UI.ReviewPush();
		Assert.Equal("Fin", PlayerPrefs.GetString("ReviewFin"));
		Assert.Equal("http://store.example/review", EngineHost.OpenedURLs.Last());
		Room.UI.MoreAppBtnPush();
		Assert.Equal("MoreAppShow", Ads.Last());
		Room.UI.BtnAsobiPush();
		Assert.Equal("http://short.example/more", EngineHost.OpenedURLs.Last());

		// Each scene button shows the fade. At 0.4 s the old scene and GM remain; by 0.5 s the
		// target has loaded and the old GM is destroyed.
		var scenes = new (System.Action<NGUIManager> push, string scene)[] { (u => u.SceneHome(), "Title"), (u => u.SceneSelect(), "StageSelect"), (u => u.SceneRetry(), "st7"), (u => u.SceneNext(), "st8") };
		foreach(var (push, scene) in scenes)
		{
			Unity.Reset();
			var gm = Load();
			push(Room.UI);
			Assert.True(Room.Get("Fead").activeSelf);
			Room.Run(0.4f);
			Assert.Equal("st7", Application.loadedLevelName);
			Assert.Same(gm, Room.GM);
			Room.Run(0.1f);
			Assert.Equal(scene, Application.loadedLevelName);
			// UnityEngine.Object converts to false once destroyed, so this passes only after the
			// old GM is gone.
			Assert.False(gm);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ClearButtonFadesInAndItsTapSavesAndShowsTheClearScreen()
	{
		Unity.Reset();
		var gm = Load();
		var clear = Room.Get("ClearBtn");
		// Started by hand. Alpha is near 0.5 at 0.75 s, and a tap is refused until the button is
		// fully in at 1.55 s, with FeadBG at 0.7.
		gm.StartCoroutine(gm.ClearBtnAnime());
		Assert.True(gm.FeadCollider.activeSelf && gm.FeadBG.gameObject.activeSelf);
		Room.Run(0.75f);
		Assert.InRange(clear.GetComponent<UI2DSprite>().color.a, 0.45f, 0.55f);
		Assert.False(Room.Button(clear, Room.UI.ClearBtnPush));
		Room.Run(0.8f);
		Assert.Equal(1f, clear.GetComponent<UI2DSprite>().color.a);
		Assert.Equal(0.7f, gm.FeadBG.color.a, 3);

		Ads.Clear();
		// The accepted tap saves stage 7 as cleared and sends the ad calls by 0.25 s. By 0.45 s
		// the button and fade are gone and the rectangle shows; the stamp is fully visible at 0.75
		// s.
		Assert.True(Room.Button(clear, Room.UI.ClearBtnPush));
		Assert.False(clear.GetComponent<Collider2D>().enabled);
		Assert.Equal(7, PlayerPrefs.GetInt("ClearStageNo"));
		Assert.Equal("clear", PlayerPrefs.GetString("ClearStage_7"));
		Room.Run(0.25f);
		Assert.Equal(new[] { "BannerHide:上段バナー", "BannerHide:下段バナー", "RectangleShow:クリア" }, Ads);
		Assert.True(clear.activeSelf);
		Room.Run(0.2f);
		Assert.False(clear.activeSelf || gm.FeadBG.gameObject.activeSelf);
		Assert.True(Room.Get("Rectangle").activeSelf);
		Assert.Contains("レクタングル", AudioController.Played);
		Assert.Single(Room.Get("ClearShine").GetComponent<Animation>().played);
		Room.Run(0.3f);
		Assert.Equal(1f, Room.Get("ClearStamp").GetComponent<UI2DSprite>().color.a);
		Assert.Single(Room.Get("ClearStamp").GetComponent<Animation>().played);

		PlayerPrefs.SetString("adenable", "adoff");
		// Ads is not cleared here, so Single proves that StageClear with ads off adds no second
		// clear rectangle.
		gm.StartCoroutine(gm.StageClear());
		Room.Run(0.5f);
		Assert.Single(Ads, "RectangleShow:クリア");
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ReturningFromTheBackgroundShowsTheInterstitialOfTheMode()
	{
		// Each row gives the ad setting, the mode and the expected call. The single-entry mode and
		// ads off give none, and pausing alone never makes a call.
		foreach(var (adenable, mode, shown) in new[] { ("adon", "goodad,nend", "GoodAdShow"), ("adon", "nend,goodad", "NendInterstitialShow"), ("adon", "goodad", null), ("adoff", "goodad,nend", null) })
		{
			Unity.Reset();
			PlayerPrefs.SetString("adenable", adenable);
			PlayerPrefs.SetString("interstitialmode", mode);
			Load();
			Ads.Clear();
			EngineHost.ApplicationPause(true);
			Assert.Empty(Ads);
			EngineHost.ApplicationPause(false);
			Assert.Equal(shown == null ? new string[0] : new[] { shown }, Ads);
		}
	}
}
