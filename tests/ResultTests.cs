/*
 * Drives the ending scene through its bad and true chains and its popup, link, pause and
 * scene-change handlers, checking animations, text, fades, ads and requests as simulated time
 * advances. Load registers a counting Title scene and builds the Result scene, pairing each
 * Animation with a ResultAnimationEnd relay whose GM is the Result component. The relays' No
 * values run on across the groups: 1 to 4, 5 to 6 and 7 to 10. The tests fire relay events by hand
 * and use Opening for the part both endings share. The AllClear preference decides which chain
 * follows.
 */
using UnityEngine;
using Xunit;

public class ResultTests
{
	/// <summary>
	/// The Result under test. It is assigned inside the scene builder, so it is usable only after
	/// Load.
	/// </summary>
	Result gm;
	/// <summary>
	/// The groups hold 4, 2 and 4 animations. Only normal[0] starts active.
	/// </summary>
	Animation[] normal, truth, bad;
	/// <summary>
	/// Relays run parallel to the animation arrays: nRelay[i] sits on normal[i].
	/// </summary>
	ResultAnimationEnd[] nRelay, tRelay, bRelay;
	SpriteRenderer[] logo;
	UI2DSprite[] btn;
	/// <summary>
	/// Both popups start inactive, so an active one proves the ending chose it.
	/// </summary>
	GameObject badPopUp, reviewPopUp;
	AdManager ads;
	/// <summary>
	/// Counts builds of the registered Title scene, which shows when SceneChange actually loads.
	/// </summary>
	int titleLoads;

	/// <summary>
	/// Makes n objects named name plus index, each with an Animation and a relay numbered firstNo +
	/// i. For example, ("True", 2, out r, 5) gives True0 and True1 with No 5 and 6.
	/// </summary>
	Animation[] Anims(string name, int n, out ResultAnimationEnd[] relays, int firstNo)
	{
		var a = new Animation[n];
		relays = new ResultAnimationEnd[n];
		for(int i = 0; i < n; i++)
		{
			a[i] = Unity.Make(name + i, null, typeof(Animation), typeof(ResultAnimationEnd)).GetComponent<Animation>();
			relays[i] = a[i].GetComponent<ResultAnimationEnd>();
			relays[i].No = firstNo + i;
			// Only the first Normal object starts active; every other animation waits to be
			// switched on by the scene.
			a[i].gameObject.SetActive(name == "Normal" && i == 0);
		}
		return a;
	}

	// The ending scene: animations with their event relays, texts, fades, logos, buttons and popups.
	void Load()
	{
		// Registered before loading, so a later SceneChange("Title") has a builder to run. Each
		// build adds one to titleLoads.
		EngineHost.RegisterScene("Title", () => titleLoads++);
		Unity.Load("Result", () =>
		{
			ads = Unity.Add<AdManager>("AdManager");
			gm = Unity.Add<Result>("GM");
			normal = Anims("Normal", 4, out nRelay, 1);
			truth = Anims("True", 2, out tRelay, 5);
			bad = Anims("Bad", 4, out bRelay, 7);
			// Every relay gets the Result as its GM, since relays forward animation events to it.
			foreach(var r in new[] { nRelay, tRelay, bRelay }) foreach(var x in r) x.GM = gm;
			logo = new[] { Unity.Add<SpriteRenderer>("Logo0"), Unity.Add<SpriteRenderer>("Logo1") };
			// Logos start fully transparent, so an alpha of 1 later shows that a fade-in ran.
			foreach(var l in logo) l.color = new Color(1, 1, 1, 0);
			btn = new UI2DSprite[3];
			for(int i = 0; i < 3; i++)
			{
				btn[i] = Unity.Make("Btn" + i, null, typeof(UI2DSprite), typeof(Collider2D)).GetComponent<UI2DSprite>();
				// Colliders start off, so the later TrueForAll check proves that the ending
				// enabled all three.
				btn[i].GetComponent<Collider2D>().enabled = false;
			}
			badPopUp = Unity.Make("BadPopUp"); badPopUp.SetActive(false);
			reviewPopUp = Unity.Make("ReviewPopUp"); reviewPopUp.SetActive(false);
			var bad3 = Unity.Add<SpriteRenderer>("Bad3BG"); bad3.enabled = false;
			gm.Text = Unity.Add<UILabel>("Text");
			gm.Text.gameObject.SetActive(false);
			gm.TextBG = Unity.Add<UISprite>("TextBG");
			// The names given to Set must match the ones the tests read back through gm.Get, such
			// as BlackBG, BG2Text and Bad3BG.
			gm.Set("FeadOutBG", Unity.Add<UISprite>("FeadOutBG")).Set("ReviewPopUp", reviewPopUp).Set("BadPopUp", badPopUp)
				.Set("BlackBG", Unity.Add<SpriteRenderer>("BlackBG")).Set("Normal", normal).Set("True", truth).Set("Bad", bad)
				.Set("BG2Text", Unity.Add<UILabel>("BG2Text")).Set("Bad3BG", bad3).Set("Logo", logo).Set("Btn", btn);
		});
	}

	/// <summary>
	/// Null while the label is hidden, so Assert.Null(Line) means no text is shown, not that the
	/// text is empty.
	/// </summary>
	string Line { get { return gm.Text.gameObject.activeSelf ? gm.Text.text : null; } }

	// Runs the opening common to both endings up to animation 4 (Bad[0] or True[0] playing).
	void Opening()
	{
		// After 1.1 s the opening fade has ended: FeadOutBG is gone and normal[0] has played its
		// default clip once.
		EngineHost.Run(1.1f);
		Assert.Null(GameObject.Find("FeadOutBG"));
		Assert.Equal("default", Assert.Single(normal[0].played));
		// normal[2] never gets an end event here: after normal[1] ends, about 9 s of running alone
		// leads to normal[3] playing.
		nRelay[0].AnimationEnd();
		EngineHost.Run(0.5f);
		// Half a second into the black fade, its alpha lies between 0.4 and 0.6.
		Assert.InRange(((SpriteRenderer)gm.Get("BlackBG")).color.a, 0.4f, 0.6f);
		EngineHost.Run(2f);
		Assert.False(normal[0].gameObject.activeSelf || normal[0].isPlaying);
		Assert.True(normal[1].gameObject.activeSelf && normal[1].isPlaying);
		nRelay[1].AnimationEnd();
		EngineHost.Run(4f);
		Assert.InRange(((UILabel)gm.Get("BG2Text")).color.a, 0.99f, 1f);
		EngineHost.Run(5f);
		Assert.True(normal[3].isPlaying);
		nRelay[3].AnimationEnd();
		EngineHost.Run(2.5f);
		Assert.Contains("艦内", AudioController.Played);
	}

	[Fact]
	public void BadEndingRunsItsChainToTheLogoAndThePopup()
	{
		Unity.Reset();
		Load();
		// Loading sends exactly one request. Without AllClear its only form field is bad=Bad.
		Assert.Equal("bad=Bad", string.Join(",", Assert.Single(WWW.Requests).form.fields.ConvertAll(f => f.Key + "=" + f.Value)));
		Assert.Equal(new[] { "BannerShow:上段バナー", "BannerShow:下段バナー" }, ads.Calls);
		Opening();
		Assert.True(bad[0].isPlaying);
		Assert.Empty(truth[0].played);

		// The first line holds at 2.1 s and changes by 2.3 s, so the switch falls between those
		// times.
		bRelay[0].TextStart();
		Assert.Equal("『ここが水際である！』", Line);
		EngineHost.Run(2.1f);
		Assert.Equal("『ここが水際である！』", Line);
		EngineHost.Run(0.2f);
		Assert.Equal("『可能性は排除されねばならない！』", Line);
		// Three further waits, 6.2 s in all, reach the fourth line, and bad[0] is off by then.
		EngineHost.Run(3.4f + 1.7f + 1.1f);
		Assert.Equal("「ハッ!」", Line);
		Assert.False(bad[0].gameObject.activeSelf);
		EngineHost.Run(2.5f);
		Assert.True(bad[1].isPlaying);
		Assert.Null(Line);

		// ShootStart shows the explosion line and sound. The relay's AnimationEnd hides the text
		// at once.
		bRelay[1].ShootStart();
		Assert.Equal("ドォオオ・・・ン!!", Line);
		Assert.Contains("爆発", AudioController.Played);
		bRelay[1].AnimationEnd();
		Assert.Null(Line);
		EngineHost.Run(2.5f);
		Assert.True(bad[2].isPlaying);
		Assert.Equal("ドゴォオオン!!!", Line);
		Assert.Contains("ゴゴゴ", AudioController.Played);
		EngineHost.Run(3f + 2.5f);
		Assert.True(bad[3].gameObject.activeSelf);
		Assert.Equal("「艦長…」", Line);
		Assert.False(badPopUp.activeSelf);
		// 30 s later the bad end screen is complete: Bad3BG, the second logo, enabled buttons, and
		// the bad popup rather than the review popup.
		EngineHost.Run(30f);
		Assert.True(((SpriteRenderer)gm.Get("Bad3BG")).enabled);
		Assert.Equal(1f, logo[1].color.a);
		Assert.Equal(1f, btn[2].color.a);
		Assert.True(System.Array.TrueForAll(btn, b => b.GetComponent<Collider2D>().enabled));
		Assert.True(badPopUp.activeSelf);
		Assert.False(reviewPopUp.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TrueEndingRunsItsChainToTheLogoAndTheReviewPopup()
	{
		Unity.Reset();
		// AllClear set to True selects the true chain, and the load request then carries
		// true=True.
		PlayerPrefs.SetString("AllClear", "True");
		Load();
		Assert.Equal("true=True", string.Join(",", Assert.Single(WWW.Requests).form.fields.ConvertAll(f => f.Key + "=" + f.Value)));
		Opening();
		Assert.True(truth[0].isPlaying);
		Assert.Empty(bad[0].played);

		tRelay[0].TextStart();
		// After these summed waits the text is hidden and truth[0] has played True1 as its second
		// clip.
		EngineHost.Run(2.2f + 3.4f + 1.7f + 0.1f);
		Assert.Null(Line);
		Assert.Equal("True1", truth[0].played[1]);
		tRelay[0].TrueTextStart();
		Assert.Equal("「艦長！通信室より報告！」", Line);
		EngineHost.Run(90f);
		Assert.Null(Line);
		Assert.Equal("True2", truth[0].played[2]);
		tRelay[0].TrueAnime2End();
		EngineHost.Run(2.5f);
		Assert.False(truth[0].gameObject.activeSelf);
		Assert.Equal("ハァハァ", Line);
		EngineHost.Run(30f);
		Assert.Equal("default", Assert.Single(truth[1].played));
		Assert.Equal("「がんばれ！いいぞ！」", Line);
		// After 30 s more the text counter stands at 53 while that line shows; TrueTextEnd then
		// moves on to the following line.
		Assert.Equal(53, gm.TextCnt);
		tRelay[1].TrueTextEnd();
		Assert.Equal("「よし！確保ー！確保」", Line);
		EngineHost.Run(20f);
		Assert.Null(Line);
		// The true ending fades in only the first logo and shows the review popup.
		Assert.Equal(1f, logo[0].color.a);
		Assert.Equal(0f, logo[1].color.a);
		Assert.True(reviewPopUp.activeSelf);
		Assert.False(badPopUp.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PopupsReviewShareSceneChangeAndResumeAds()
	{
		Unity.Reset();
		PlayerPrefs.SetString("reviewurl", "http://store.example/app");
		PlayerPrefs.SetString("lineurl", "http://get.example/ ");
		PlayerPrefs.SetString("interstitialmode", "nend,goodad");
		Load();
		// Opening and closing the bad popup first leaves it hidden, which the next assertion
		// checks.
		gm.PopupDisp();
		gm.PopupUnDisp();
		gm.ReviewPopUpDisp();
		Assert.True(reviewPopUp.activeSelf && !badPopUp.activeSelf);
		gm.ReviewPopUpUnDisp();
		Assert.False(reviewPopUp.activeSelf);
		// ReviewPush stores ReviewFin as Fin and opens the review address first. BtnLinePush adds
		// the share link second.
		gm.ReviewPush();
		Assert.Equal("Fin", PlayerPrefs.GetString("ReviewFin"));
		gm.BtnLinePush();
		Assert.Equal("http://store.example/app", EngineHost.OpenedURLs[0]);
		Assert.StartsWith("http://line.me/R/msg/text/?", EngineHost.OpenedURLs[1]);
		// 27 is the length of the share prefix checked above. The decoded rest still holds the
		// stored address with its trailing space, while the next assertion shows that the raw URL
		// has no literal space.
		Assert.Contains("http://get.example/ ", System.Net.WebUtility.UrlDecode(EngineHost.OpenedURLs[1].Substring(27)));
		Assert.DoesNotContain(" ", EngineHost.OpenedURLs[1]);
		// A pause followed by a resume adds one interstitial call, chosen by the mode string,
		// after the two banner calls.
		EngineHost.ApplicationPause(true);
		EngineHost.ApplicationPause(false);
		Assert.Equal("NendInterstitialShow", ads.Calls[2]);
		Assert.Equal(3, ads.Calls.Count);

		// The scene change waits: nothing is built at 0.45 s, and Title is loaded exactly once by
		// 0.55 s.
		gm.SceneChange("Title");
		EngineHost.Run(0.45f);
		Assert.Equal(0, titleLoads);
		EngineHost.Run(0.1f);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Equal(1, titleLoads);
		Assert.Empty(EngineHost.Exceptions);
	}
}
