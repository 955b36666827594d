using UnityEngine;
using Xunit;

public class TitleTests
{
	Title title;
	UISprite fead;
	Collider2D rpg;
	ActPackage package;
	GameObject[] film;

	void LoadTitle()
	{
		Unity.Reset();
		var ads = Unity.Add<AdManager>("AdManager");
		ads.AdCamera = Unity.Add<Camera>("AdCamera", ads.transform);
		Unity.Load("Title", () =>
		{
			title = Unity.Add<Title>("Title");
			fead = Unity.Add<UISprite>("FeadOutBG", title.transform);
			fead.color = new Color(0f, 0f, 0f, 1f);
			rpg = Unity.Add<Collider2D>("RPG", title.transform);
			rpg.enabled = false;
			var frame = Unity.Make("Frame", title.transform);
			var view = Unity.Make("ActWebView", frame.transform, typeof(SpriteRenderer), typeof(ActWebView));
			package = Unity.Add<ActPackage>("ActPackage", title.transform);
			package.frame = frame;
			package.actwebview = view.GetComponent<ActWebView>();
			title.Set("FeadOutBG", fead).Set("RPG", rpg).Set("actpackage", package);
			var efect = Unity.Add<TitleEfect>("TitleEfect");
			foreach(var strip in new[] { "FilmT", "FilmC", "FilmB" })
				efect.Set(strip, film = new[] { Unity.Make(strip + "0", efect.transform), Unity.Make(strip + "1", efect.transform) });
		});
	}

	[Fact]
	public void TitleFadesInEnablesRpgAndGoesToStageSelectOnce()
	{
		LoadTitle();
		Assert.Equal(1f, fead.color.a);
		EngineHost.Run(0.2f);
		Assert.InRange(fead.color.a, 0.01f, 0.3f);
		Assert.False(rpg.enabled);
		EngineHost.Run(0.15f);
		Assert.False(fead.gameObject.activeSelf);
		Assert.True(rpg.enabled);
		Assert.False(package.frame.activeSelf);

		title.GoRPG();
		Assert.Equal("http://rpg.example/", Assert.Single(EngineHost.OpenedURLs));

		EngineHost.Run(2.15f);
		Assert.Equal(800f, film[0].transform.localPosition.y, 1);

		title.GoStageSelect();
		EngineHost.Run(0.5f);
		title.GoStage();
		Assert.True(fead.gameObject.activeSelf);
		Assert.InRange(fead.color.a, 0.4f, 0.6f);
		EngineHost.Run(0.6f);
		Assert.Equal("StageSelect", Application.loadedLevelName);
		EngineHost.Run(1f);
		Assert.Equal("StageSelect", Application.loadedLevelName);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void RpgStaysOffWithAdsDisabledAndGoStageLoadsTheFirstStage()
	{
		LoadTitle();
		PlayerPrefs.SetString("adenable", "adoff");
		EngineHost.Run(0.5f);
		Assert.False(rpg.enabled);
		title.GoStage();
		EngineHost.Run(1.1f);
		Assert.Equal("st1", Application.loadedLevelName);
	}

	[Fact]
	public void ActPackageShowsOnlyWithAdsOnNotInstalledAndUnderTheRate()
	{
		LoadTitle();
		PlayerPrefs.SetString("actadPackage", "jp.example.app");
		var cases = new (int rate, bool ad, bool installed, bool shown)[] { (0, true, false, false), (10, false, false, false), (10, true, true, false), (10, true, false, true) };
		foreach(var c in cases)
		{
			PlayerPrefs.SetInt("actadRate", c.rate);
			AdManager.IsAd = c.ad;
			InstallCheckPlugin.Installed.Clear();
			if(c.installed) InstallCheckPlugin.Installed.Add("jp.example.app");
			EngineHost.LoadScene("Title");
			EngineHost.Run(0.5f);
			package = Object.FindObjectOfType<ActPackage>();
			Assert.Equal(c.shown, package.frame.activeSelf);
		}
		var view = package.actwebview.GetComponent<WebViewObject>();
		Assert.True(view.visible);
		Assert.EndsWith("adview.php?os=android&version=103", view.url);
		package.Close();
		Assert.False(package.frame.activeSelf);
		Assert.False(view.visible);
	}
}
