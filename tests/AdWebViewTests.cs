/*
 * Drives the ad web-view components through the engine host and checks the URL, the four margins
 * and the visibility each one gives its WebViewObject. Each test begins with Unity.Reset, then
 * sets the screen size, dpi or PlayerPrefs the component reads before it is initialised, either
 * directly or inside a scene built by Unity.Load. Margins read as left, top, right, bottom in
 * screen pixels, so each expected array can be traced from the screen size, a camera's
 * orthographic size and a renderer's bounds. Several tests also assert that EngineHost.Exceptions
 * stayed empty after frames ran.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Gravity = AdSetting.WebView.Gravity;
using OpenMode = AdSetting.WebView.OpenMode;

public class AdWebViewTests
{
	/// <summary>
	/// One margin box is shared by every banner and icon setting, and its values are all different,
	/// so the margins show which fields a component copies, as the rectangle's {1, 2, 3, 4} does.
	/// </summary>
	static readonly AdSetting.WebView.Margin Box = new AdSetting.WebView.Margin { Left = 1, Top = 2, Right = 3, Bottom = 4, Width = 80, Height = 57 };

	static AdSetting.WebView.BannerList Banner(Gravity g, bool auto = false)
	{
		return new AdSetting.WebView.BannerList { type = "info", gravity = g, margin = Box, automaticDisplay = auto };
	}

	static AdSetting.WebView.Icon Icon(OpenMode m, bool auto = false)
	{
		return new AdSetting.WebView.Icon { type = "game", mode = m, margin = Box, automaticDisplay = auto };
	}

	// 720x1280 at 320 dpi: ratio 2, a 640-wide strip 100 high.
	static AdWebViewBanner BannerView()
	{
		// The screen is set after Reset and before the component is added, so the banner is laid
		// out for 720x1280.
		Unity.Reset();
		Screen.width = 720; Screen.height = 1280; Screen.dpi = 320f;
		return Unity.Add<AdWebViewBanner>("AdWebViewBanner");
	}

	[Fact]
	public void BannerInitLoadsTheFooterCentredAtTheBottomAndShowsIt()
	{
		var banner = BannerView();
		banner.BannerInit(Banner(Gravity.BOTTOM, true));
		var view = banner.GetComponent<WebViewObject>();
		Assert.Equal(ServerExamination.BaseURL + "webview/banner/footer.php?os=android&aid=10161&type=info", view.url);
		// 40 is (720 - 640) / 2 on each side, the top 1180 is 1280 minus the 100-pixel strip, and
		// the bottom is the box's Bottom of 4.
		Assert.Equal(new[] { 40, 1180, 40, 4 }, view.margins);
		Assert.True(view.initialized && view.visible);
	}

	[Fact]
	public void BannerHeaderCenterAndRectangleReuseTheViewWhichShowsOnlyWhenAsked()
	{
		var banner = BannerView();
		banner.BannerInit(Banner(Gravity.TOP));
		var view = banner.GetComponent<WebViewObject>();
		Assert.Equal(ServerExamination.BaseURL + "webview/banner/header.php?os=android&aid=10161&type=info", view.url);
		// For the header the ends swap: the top comes from the box's Top of 2 and the bottom 1180
		// fills the rest.
		Assert.Equal(new[] { 40, 2, 40, 1180 }, view.margins);
		// Without automaticDisplay the page is loaded but stays hidden until Show.
		Assert.False(view.visible);
		banner.Show();
		Assert.True(view.visible);

		// The same WebViewObject is reused; CENTER loads the footer page and splits the leftover
		// 1180 pixels into 590 above and 590 below.
		banner.BannerInit(Banner(Gravity.CENTER));
		Assert.Equal(ServerExamination.BaseURL + "webview/banner/footer.php?os=android&aid=10161&type=info", view.url);
		Assert.Equal(new[] { 40, 590, 40, 590 }, view.margins);
		banner.Hide();
		Assert.False(view.visible);

		// A rectangle takes the margin box unchanged and loads the rectangle page whatever the
		// gravity; with automaticDisplay it shows at once and reports IsWebView.
		banner.RectangleInit(Banner(Gravity.TOP, true));
		Assert.Equal(ServerExamination.BaseURL + "webview/banner/rectangle.php?os=android&aid=10161&type=info", view.url);
		Assert.Equal(new[] { 1, 2, 3, 4 }, view.margins);
		Assert.True(view.visible && banner.IsWebView);

		// A second banner object shows RectangleInit also works on a fresh component, here with
		// BOTTOM gravity.
		var rect = Unity.Add<AdWebViewBanner>("Rectangle");
		rect.RectangleInit(Banner(Gravity.BOTTOM));
		Assert.EndsWith("rectangle.php?os=android&aid=10161&type=info", rect.GetComponent<WebViewObject>().url);
	}

	[Fact]
	public void IconInitLoadsTheDirectIconSizedFromTheMarginBoxAndShowsIt()
	{
		Unity.Reset();
		// At 240 dpi the ratio is 1.5; the expected iconsize 86 is the box Height 57 times 1.5,
		// which is 85.5.
		Screen.dpi = 240f;
		var icon = Unity.Add<AdWebViewIcon>("AdWebViewIcon");
		// DIRECT mode loads the escape-icon page from a host built by a name replacement in
		// BaseURL, puts no type in the query, and keeps the box margins.
		icon.Init(Icon(OpenMode.DIRECT, true));
		var view = icon.GetComponent<WebViewObject>();
		Assert.Equal(ServerExamination.BaseURL.Replace("neet", "ap_bana") + "escape_webview/escape_icon.php?os=android&aid=10161&iconsize=86&bkcolor=FFFFFF", view.url);
		Assert.Equal(new[] { 1, 2, 3, 4 }, view.margins);
		Assert.True(view.visible);
	}

	[Fact]
	public void IconTypedUrlLoadsOnlyOnTheFirstInitAndTheObsoleteNamesAreReversed()
	{
		Unity.Reset();
		var icon = Unity.Add<AdWebViewIcon>("AdWebViewIcon");
		// TYPE mode puts the setting's type in the query; with no dpi set here the iconsize is the
		// box height, 57.
		icon.Init(Icon(OpenMode.TYPE));
		var view = icon.GetComponent<WebViewObject>();
		Assert.Equal(ServerExamination.BaseURL + "webview/icon.php?os=android&aid=10161&type=game&iconsize=57&bkcolor=FFFFFF", view.url);
		Assert.False(view.visible);

		// A second Init with another mode, a changed Left and automaticDisplay neither reloads nor
		// re-margins the view, and does not show it.
		var again = Icon(OpenMode.DIRECT, true);
		again.margin.Left = 9;
		icon.Init(again);
		Assert.Contains("webview/icon.php", view.url);
		Assert.Equal(new[] { 1, 2, 3, 4 }, view.margins);
		Assert.False(view.visible);

		icon.Show();
		Assert.True(view.visible);
		icon.Hide();
		Assert.False(view.visible);
		// VisibilityOff and VisibilityOn work the other way round from their names: Off shows the
		// view and On hides it.
		icon.VisibilityOff();
		Assert.True(view.visible);
		icon.VisibilityOn();
		Assert.False(view.visible);
	}

	// Main camera at 128 px a unit; the base box spans x -1..1, y 0.5..1.5: screen 192..448, 544..672.
	static void ActScene(string baseName, Action build)
	{
		// The preferences are stored before the scene loads, so they are in place when its
		// components run; Device appears in the query as device=SH-01.
		PlayerPrefs.SetFloat("DpiRatio", 1.5f);
		PlayerPrefs.SetString("Device", "SH-01");
		// The camera is tagged MainCamera so Camera.main finds it; the base renderer gets the name
		// the caller passes, ActiconBase or ActbanaBase, to match the component under test.
		Unity.Load("ad", () =>
		{
			var cam = Unity.Add<Camera>("Main Camera");
			cam.tag = "MainCamera";
			cam.orthographicSize = 3.75f;
			Unity.Add<SpriteRenderer>(baseName).bounds = new Bounds(new Vector3(0, 1, 0), new Vector3(2, 1, 0));
			build();
		});
	}

	/// <summary>
	/// Returns null once the named object is gone, which the removal test relies on.
	/// </summary>
	static WebViewObject View(string name)
	{
		var go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<WebViewObject>();
	}

	[Fact]
	public void ActIconStartsOneViewOverActiconBaseWithTheQuery()
	{
		Unity.Reset();
		ActScene("ActiconBase", () => Unity.Add<ActAdWebViewIcon>("ActAdWebViewIcon").Set("os", 1).Set("AID", 77).Set("UrlAdWebViewIcon", "http://ad/icon.php").Set("automaticDisplay", true));
		var view = View("webViewObjectIcon");
		Assert.Equal("http://ad/icon.php?bkcolor=000000&os=1&aid=77&device=SH-01&iconsize=384", view.url);
		// From the base box: left 192, top 960 - 672 = 288, right 640 - 448 = 192, bottom 544.
		Assert.Equal(new[] { 192, 288, 192, 544 }, view.margins);
		// automaticDisplay set on the icon shows its view at once; the bana test leaves it unset
		// and its view stays hidden.
		Assert.True(view.visible);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ActBanaStartsOneViewOverActbanaBaseWithTheQuery()
	{
		Unity.Reset();
		ActScene("ActbanaBase", () => Unity.Add<ActAdWebViewbana>("ActAdWebViewbana").Set("os", 2).Set("AID", 5).Set("UrlAdWebViewbana", "http://ad/bana.php"));
		var view = View("webViewObjectbana");
		Assert.Equal("http://ad/bana.php?bkcolor=000000&os=2&aid=5&device=SH-01&iconsize=384", view.url);
		Assert.Equal(new[] { 192, 288, 192, 544 }, view.margins);
		Assert.False(view.visible);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ActViewsAreOnePerNameShowHideAndAreRemovedByAnyInstance()
	{
		Unity.Reset();
		ActAdWebViewIcon icon = null;
		ActAdWebViewbana bana = null;
		ActScene("ActiconBase", () =>
		{
			// Both base renderers exist, so the icon and the bana component each find their own
			// base in the same scene.
			Unity.Add<SpriteRenderer>("ActbanaBase").bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
			icon = Unity.Add<ActAdWebViewIcon>("Icon1").Set("UrlAdWebViewIcon", "http://ad/icon.php");
			bana = Unity.Add<ActAdWebViewbana>("Bana1").Set("UrlAdWebViewbana", "http://ad/bana.php");
		});
		// Second instances are added after the load, where the named views already exist; the
		// frame run here lets them start without making more.
		var second = Unity.Add<ActAdWebViewIcon>("Icon2").Set("UrlAdWebViewIcon", "http://ad/icon.php");
		var secondBana = Unity.Add<ActAdWebViewbana>("Bana2").Set("UrlAdWebViewbana", "http://ad/bana.php");
		EngineHost.Step();
		Assert.Equal("http://ad/icon.php", second.UrlAdWebViewIcon);
		Assert.Equal("http://ad/bana.php", secondBana.UrlAdWebViewbana);

		// Show and hide go through the first instances, and each check looks the view up by name
		// again.
		icon.VisibilityOn();
		Assert.True(View("webViewObjectIcon").visible);
		icon.VisibilityOff();
		Assert.False(View("webViewObjectIcon").visible);
		bana.VisibilityOn();
		Assert.True(View("webViewObjectbana").visible);
		bana.VisibilityOff();
		Assert.False(View("webViewObjectbana").visible);

		// iconDestory on the second instances removes the views the first ones made; the frame
		// lets the destruction take effect before the lookups.
		second.iconDestory();
		secondBana.iconDestory();
		EngineHost.Step();
		Assert.Null(View("webViewObjectIcon"));
		Assert.Null(View("webViewObjectbana"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// Ad camera at x 1, 128 px a unit; the renderer spans x 0..2, y 0.5..1.5.
	static ActWebView AdView()
	{
		// ActWebView reads the SpriteRenderer on its own object, so both are made together, and
		// the bounds are set before any Init.
		var web = Unity.Make("ActWebView", null, typeof(SpriteRenderer), typeof(ActWebView)).GetComponent<ActWebView>();
		web.GetComponent<SpriteRenderer>().bounds = new Bounds(new Vector3(1, 1, 0), new Vector3(2, 1, 0));
		return web;
	}

	[Fact]
	public void ActPackageLoadsTheAdViewOverItsRendererThroughTheAdCameraAndShowsItOnDisplay()
	{
		Unity.Reset();
		// The rate is stored before the load; with 10 here EnableDisplay is expected to return
		// true.
		PlayerPrefs.SetInt("actadRate", 10);
		ActPackage package = null;
		Unity.Load("Title", () =>
		{
			var cam = Unity.Add<Camera>("AdCamera");
			cam.orthographicSize = 3.75f;
			// With the camera at x 1 the renderer sits where ActScene's base box sat relative to
			// its camera, so the same 192, 288, 192, 544 margins come out.
			cam.transform.position = new Vector3(1, 0, 0);
			// The AdCamera is handed over through AdManager rather than found by tag.
			Unity.Add<AdManager>("AdManager").AdCamera = cam;
			package = Unity.Add<ActPackage>("ActPackage");
			package.frame = Unity.Make("frame");
			package.actwebview = AdView();
		});
		// EnableDisplay loads the page but leaves it hidden; Display then shows the view and
		// activates the frame, and Close undoes both.
		Assert.True(package.EnableDisplay());
		var view = package.actwebview.GetComponent<WebViewObject>();
		Assert.Equal(ServerExamination.BaseURL + "adview.php?os=android&version=103", view.url);
		Assert.Equal(new[] { 192, 288, 192, 544 }, view.margins);
		Assert.False(view.visible);

		package.Display();
		Assert.True(view.visible && package.frame.activeSelf);
		package.Close();
		Assert.False(view.visible || package.frame.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ActWebViewShowsBeforeInitAndRemovesItselfWithoutAnAdCamera()
	{
		Unity.Reset();
		var web = AdView();
		// Setting visible before Init already reaches the WebViewObject.
		web.visible = true;
		Assert.True(web.GetComponent<WebViewObject>().visible);

		// With no AdCamera the margins cannot be set: Init logs through Debug.LogError, which is
		// what fills EngineHost.Errors, and the component is destroyed, so it compares equal to
		// null.
		web.Init();
		Assert.True(web == null);
		Assert.Contains(EngineHost.Errors, e => e.StartsWith("ActWebView----->SetMargins Err!!!"));
	}

	static BannerAnchor Anchor(BannerAnchor.Type type, BannerAnchor.Point point, Camera main, Camera ui = null, bool timing = false)
	{
		// Every anchor starts at (5, 0, 7); x and z are expected to stay there, and a y still at 0
		// shows an anchor that was never moved.
		var a = Unity.Add<BannerAnchor>("Anchor");
		a.transform.position = new Vector3(5, 0, 7);
		a.type = type; a.point = point; a.main_camera = main; a.ui_camera = ui; a.timing = timing;
		return a;
	}

	static Camera Cam(string name, float size, float y = 0)
	{
		var cam = Unity.Add<Camera>(name);
		cam.orthographicSize = size;
		cam.transform.position = new Vector3(0, y, -10);
		return cam;
	}

	[Fact]
	public void BannerAnchorKeepsASpriteBelowTheTopBanner()
	{
		Unity.Reset();
		// 480 dpi gives a ratio of 3.
		Screen.dpi = 480f;
		BannerAnchor anchor = null;
		Camera main = null;
		Unity.Load("st1", () => { main = Cam("Main Camera", 3.75f); anchor = Anchor(BannerAnchor.Type.Sprite2D, BannerAnchor.Point.TopCenter, main); });
		// Ratio 3: 150 px below the top, at 128 px a unit.
		var p = anchor.transform.position;
		// 150 / 128 = 1.171875 below the camera's top edge at 3.75 gives 2.578125.
		Assert.Equal(new[] { 5f, 2.578125f, 7f }, new[] { p.x, p.y, p.z });

		// Raising the main camera by 1 raises the anchor by 1 on the next frame, so the anchor
		// follows the camera each frame.
		main.transform.position = new Vector3(0, 1, -10);
		EngineHost.Step();
		Assert.Equal(3.578125f, anchor.transform.position.y);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BannerAnchorNGUIBottomGoesThroughBothCamerasWithTheDpiRuleToolPosAndTiming()
	{
		Unity.Reset();
		Screen.dpi = 80f;
		PlayerPrefs.SetInt("ToolPos", 28);
		BannerAnchor anchor = null, noUi = null, noMain = null;
		Camera main = null;
		Unity.Load("st1", () =>
		{
			main = Cam("Main Camera", 3.75f, 2);
			// The NGUI anchor converts through the UI camera: size 7.5 gives 2 * 7.5 / 960 units a
			// pixel, and (128 - 480) / 64 = -5.5 from that camera's centre at y 0.
			anchor = Anchor(BannerAnchor.Type.NGUI, BannerAnchor.Point.BottomCenter, main, Cam("UI Camera", 7.5f), true);
			noUi = Anchor(BannerAnchor.Type.NGUI, BannerAnchor.Point.BottomCenter, main);
			noMain = Anchor(BannerAnchor.Type.Sprite2D, BannerAnchor.Point.TopCenter, null);
		});
		// Ratio 0.5 keeps 100 px, plus 28: screen y 128, at 64 px a unit in the UI camera.
		Assert.Equal(-5.5f, anchor.transform.position.y);
		Assert.Equal(5f, anchor.transform.position.x);

		// Moving the main camera does not move the NGUI anchor placed in UI-camera space; the
		// anchors without a UI camera or without a main camera stay at y 0.
		main.transform.position = new Vector3(0, 9, -10);
		EngineHost.Step();
		Assert.Equal(-5.5f, anchor.transform.position.y);
		Assert.Equal(0f, noUi.transform.position.y);
		Assert.Equal(0f, noMain.transform.position.y);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AdSpriteBaseListsItsChildrenByNameAsTopPointsAndPinsItsAnchorOnce()
	{
		Unity.Reset();
		// The object carries the tk2dCameraAnchor that Pointinit later drives.
		var sb = Unity.Make("AdSpriteBase", null, typeof(tk2dCameraAnchor), typeof(AdSpriteBase)).GetComponent<AdSpriteBase>();
		// Children are added out of name order with centres at x 1, 2 and 0, so the list's order
		// shows the sort by name.
		foreach(var n in new[] { "b", "c", "a" })
			Unity.Add<SpriteRenderer>(n, sb.transform).bounds = new Bounds(new Vector3(n[0] - 'a', 0, 0), new Vector3(1, 1, 0));
		sb.gameObject.SendMessage("Init");
		// Init runs twice; the list still holding three entries shows the second call does not add
		// the children again.
		sb.gameObject.SendMessage("Init");
		Assert.Equal(new[] { 0f, 1f, 2f }, sb.BaseObjList.Select(o => o.RenderBox.center.x));
		Assert.All(sb.BaseObjList, o => Assert.Equal(AdSpriteBase.Point.TOP, o.point));

		// Pointinit forces one anchor update, then disables the anchor so it stays where it was
		// put.
		sb.Pointinit(Cam("AdCamera", 5));
		var anchor = sb.GetComponent<tk2dCameraAnchor>();
		Assert.Equal(1, anchor.forcedUpdates);
		Assert.False(anchor.enabled);

		// A lone AdSpriteBaseoObj pointed at child 1, named c, takes that renderer's box, centre x
		// 2.
		var one = Unity.Add<AdSpriteBaseoObj>("AdSpriteBaseoObj").Set("obj", sb.transform.GetChild(1));
		Assert.Equal(2f, one.RenderBox.center.x);
	}
}
