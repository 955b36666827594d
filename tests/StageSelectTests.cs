using UnityEngine;
using Xunit;

public class StageSelectTests
{
	static StageSelect select;
	static UIAnchor toolbar;
	static GameObject fead;
	static UISprite bg;
	static AdManager ads;
	static int loads;

	// The stage select scene: the fade, the bottom toolbar, the 25 stage buttons (locked) with their clear marks.
	static void Load(int cleared)
	{
		loads = 0;
		if(cleared >= 0) PlayerPrefs.SetInt("ClearStageNo", cleared);
		EngineHost.RegisterScene("st3", () => loads++);
		EngineHost.RegisterScene("Title", () => loads++);
		Unity.Load("StageSelect", () =>
		{
			ads = Unity.Add<AdManager>("AdManager");
			fead = Unity.Make("Fead");
			bg = Unity.Add<UISprite>("FeadOutBG", fead.transform);
			bg.color = new Color(0, 0, 0, 1);
			fead.SetActive(false);
			toolbar = Unity.Add<UIAnchor>("Toolbar_B");
			for(int i = 1; i <= 25; i++)
			{
				var st = Unity.Make("st" + i, null, typeof(UI2DSprite), typeof(Collider2D), typeof(MyStageSelect));
				st.GetComponent<Collider2D>().enabled = false;
				st.GetComponent<UI2DSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
				Unity.Add<UI2DSprite>("clear" + i).enabled = false;
			}
			select = Unity.Add<StageSelect>("StageSelect").Set("Fead", fead).Set("FeadOutBG", bg).Set("Toolbar_B", toolbar)
				.Set("StSprite", new[] { new Sprite("lock"), new Sprite("open") });
		});
	}

	static string Stages(System.Func<int, bool> open)
	{
		var s = "";
		for(int i = 1; i <= 25; i++) s += open(i) ? "1" : "0";
		return s;
	}

	static bool Open(int i)
	{
		var st = GameObject.Find("st" + i).GetComponent<UI2DSprite>();
		return st.GetComponent<Collider2D>().enabled && st.sprite2D != null && st.sprite2D.name == "open";
	}

	static bool Cleared(int i) { return GameObject.Find("clear" + i).GetComponent<UI2DSprite>().enabled; }

	[Fact]
	public void OpensTheClearedStagesAndTheNextAndLoadsTheChosenStage()
	{
		Unity.Reset();
		PlayerPrefs.SetInt("toolpos", 20);
		Load(3);
		Assert.Equal(120f, toolbar.pixelOffset.y);
		Assert.Equal("1111000000000000000000000", Stages(Open));
		Assert.Equal("1110000000000000000000000", Stages(Cleared));
		Assert.Equal("1111000000000000000000000", Stages(i => GameObject.Find("st" + i).GetComponent<UI2DSprite>().color.r == 1f));
		Assert.Equal(new[] { "BannerShow:上段バナー", "BannerShow:下段バナー" }, ads.Calls);

		EngineHost.Run(0.5f);
		Assert.True(fead.activeSelf);
		Assert.InRange(bg.color.a, 0.2f, 0.5f);
		EngineHost.Run(0.3f);
		Assert.False(fead.activeSelf);
		Assert.Equal("GoodAdShow", ads.Calls[2]);

		select.SelectSecene("st3");
		select.SelectSecene("st5");
		select.SelectSecenetitle();
		EngineHost.Run(0.1f);
		Assert.True(fead.activeSelf);
		Assert.Equal("StageSelect", Application.loadedLevelName);
		EngineHost.Run(0.1f);
		Assert.Equal("st3", Application.loadedLevelName);
		Assert.Equal(1, loads);
		Assert.Single(AudioController.Played, "決定");
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FreshSaveOpensStageOneAndTheLastClearOpensAll()
	{
		Unity.Reset();
		Load(-1);
		Assert.Equal("1000000000000000000000000", Stages(Open));
		Assert.Equal("0000000000000000000000000", Stages(Cleared));
		Assert.Equal(100f, toolbar.pixelOffset.y);

		Unity.Reset();
		Load(25);
		Assert.Equal("1111111111111111111111111", Stages(Open));
		Assert.Equal("1111111111111111111111111", Stages(Cleared));
		select.SelectSecenetitle();
		select.SelectSecenetitle();
		EngineHost.Run(0.2f);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Equal(1, loads);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AdsFollowTheSettingAfterTheFadeAndOnReturnFromTheBackground()
	{
		Unity.Reset();
		Load(1);
		EngineHost.ApplicationPause(true);
		Assert.DoesNotContain("InterstitialShow", ads.Calls);
		EngineHost.ApplicationPause(false);
		Assert.Contains("InterstitialShow", ads.Calls);

		Unity.Reset();
		PlayerPrefs.SetString("adenable", "adoff");
		Load(1);
		EngineHost.Run(1f);
		EngineHost.ApplicationPause(false);
		Assert.Equal(new[] { "BannerShow:上段バナー", "BannerShow:下段バナー" }, ads.Calls);
	}
}
