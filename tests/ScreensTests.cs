/*
 * Builds small menu and UI scenes through Unity.Load, adding only the components and wired fields
 * each screen reads, then drives them by direct calls or by EngineHost frames and touches. The
 * tests cover the stage number sprites, tutorial paging, the chapter cut-in's fade timeline, the
 * gallery's card collection, and the questionnaire's send and decline paths. Each test begins with
 * Unity.Reset, and most end by asserting that EngineHost recorded no exceptions.
 */
using UnityEngine;
using Xunit;

// Receives the cut-in's end message: no first-commit class has CutinAnimeEnd.
public class CutinReceiver : MonoBehaviour
{
	/// <summary>
	/// Counts CutinAnimeEnd calls so the cut-in test can check that the message arrives exactly
	/// once and only after the fade-out ends.
	/// </summary>
	public int ends;
	void CutinAnimeEnd() { ends++; }
}

public class ScreensTests
{
	[Fact]
	public void StageNumberShowsOneDigitOrTwo()
	{
		// st7 and st12 cover the one-digit and two-digit cases of the stage number.
		foreach(var scene in new[] { "st7", "st12" })
		{
			Unity.Reset();
			UISprite[] nums = null;
			// nums is assigned inside the load callback so the assertions can read both sprites
			// after NoChange has set them.
			Unity.Load(scene, () => Unity.Add<NoChange>("StageNo").Set("Nums", nums = new[] { Unity.Add<UISprite>("Num1"), Unity.Add<UISprite>("Num2") }));
			// For stage 7 the first sprite shows 7 and the second digit object is hidden; for 12
			// the digits split into 1 and 2, and the second stays active.
			if(scene == "st7") Assert.Equal("7/False", nums[0].spriteName + "/" + nums[1].gameObject.activeSelf);
			else Assert.Equal("1/2/True", nums[0].spriteName + "/" + nums[1].spriteName + "/" + nums[1].gameObject.activeSelf);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TutorialArrowsStepThroughPagesWithWrapAroundAndCloseHides()
	{
		Unity.Reset();
		NGUITutorial tuto = null;
		var pages = new GameObject[3];
		Unity.Load("Title", () =>
		{
			var root = Unity.Make("Tutorial");
			// Only page 0 starts active, like a tutorial that has just opened.
			for(int i = 0; i < 3; i++) { pages[i] = Unity.Make("BG" + i, root.transform); pages[i].SetActive(i == 0); }
			tuto = Unity.Add<NGUITutorial>("TutorialCtrl", root.transform);
			tuto.Set("Tuto", root).Set("BG", pages).Set("RightBtn", Unity.Make("RightBtn", root.transform)).Set("LeftBtn", Unity.Make("LeftBtn", root.transform));
		});
		var shown = "";
		// Three rights from page 0 go to 1, 2, then wrap to 0; two lefts from 0 wrap to 2 and then
		// go to 1, giving "12021".
		foreach(var btn in new[] { "RightBtn", "RightBtn", "RightBtn", "LeftBtn", "LeftBtn" })
		{
			tuto.ArrowBtnPush(btn);
			// After every press exactly one page may be active.
			Assert.Single(pages, p => p.activeSelf);
			shown += System.Array.FindIndex(pages, p => p.activeSelf);
		}
		Assert.Equal("12021", shown);
		tuto.Close();
		Assert.Null(GameObject.Find("Tutorial"));
		// Six plays of the button sound match the five arrow presses plus Close.
		Assert.Equal(6, AudioController.Played.FindAll(s => s == "ボタン").Count);
	}

	[Fact]
	public void CutinShowsTheChapterFadesAndReleasesInput()
	{
		Unity.Reset();
		UILabel label = null; CutinReceiver gm = null; InputEventTrigger input = null; GameObject cutin = null, hit = null;
		Unity.Load("st3", () =>
		{
			Unity.Add<Camera>("View Camera");
			input = Unity.Add<InputEventTrigger>("Input"); input.tag = "Input";
			gm = Unity.Add<CutinReceiver>("GameManager"); gm.tag = "GameManager";
			hit = Unity.Make("CutinCollider"); hit.tag = "CutinCollider";
			cutin = Unity.Make("Cutin");
			label = Unity.Add<UILabel>("Label", cutin.transform);
			Unity.Add<NGUI_Cutin>("CutinCtrl", cutin.transform).Set("Cutin", cutin).Set("Label", label).Set("Collider", Unity.Add<UISprite>("Black", hit.transform));
		});
		// The label text and the opening sound are already set by the time loading finishes.
		Assert.Equal("第三章", label.text);
		Assert.Contains("章のはじまり", AudioController.Played);
		// Timeline: at 0.25 s the label is mid fade-in; at 1.25 s it is opaque with input still
		// blocked; at 1.75 s no end message yet; at 2.25 s it has faded out, input is back, the
		// message is sent once and both objects are destroyed.
		EngineHost.Run(0.25f);
		Assert.InRange(label.color.a, 0.3f, 0.7f);
		EngineHost.Run(1f);
		Assert.Equal(1f, label.color.a);
		Assert.False((bool)input.Get("init"));
		EngineHost.Run(0.5f);
		Assert.Equal(0, gm.ends);
		EngineHost.Run(0.5f);
		Assert.Equal(0f, label.color.a);
		Assert.True((bool)input.Get("init"));
		Assert.Equal(1, gm.ends);
		// Unity's overloaded == treats destroyed objects as null, so this checks that the cut-in
		// and its collider object were destroyed.
		Assert.True(cutin == null && hit == null);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// Builds a gallery with three cards and three pictures, card colliders off and the popup
	/// objects inactive with colliders off, so the tests can see which of these MoviePopUp turns
	/// on. The pictures sit 2 units apart on x, so a touch at one picture's screen point lands on
	/// it alone.
	/// </summary>
	static MoviePopUp Gallery(out GameObject[] pictures)
	{
		MoviePopUp gallery = null;
		var pics = new GameObject[3];
		Unity.Load("Gallery", () =>
		{
			var cam = Unity.Add<Camera>("PictureCamera");
			gallery = Unity.Add<MoviePopUp>("MoviePopUp");
			var cards = new tk2dSprite[3];
			for(int i = 0; i < 3; i++)
			{
				cards[i] = Unity.Make("card_" + (i + 1), null, typeof(tk2dSprite), typeof(Collider)).GetComponent<tk2dSprite>();
				cards[i].GetComponent<Collider>().enabled = false;
				pics[i] = Unity.Make("picture_" + (i + 1), null, typeof(Collider));
				pics[i].transform.position = new Vector3(i * 2, 0, 0);
			}
			gallery.Set("CardSprite", cards).Set("PictureObj", pics).Set("PictureCamera", cam);
			foreach(var f in new[] { "MoviePopUpObj", "MovieAllCollider", "PictureUpObj", "PicturePopUpObj" })
			{
				var go = Unity.Make(f, null, typeof(Collider));
				go.GetComponent<Collider>().enabled = false;
				go.SetActive(false);
				gallery.Set(f, go);
			}
		});
		// pics is copied out after Load because a lambda cannot assign an out parameter.
		pictures = pics;
		return gallery;
	}

	[Fact]
	public void GalleryShowsCollectedCardsAndATouchOpensThePicture()
	{
		Unity.Reset();
		// Only cards 1 and 3 are saved, so card 2 must keep an empty sprite name and a disabled
		// collider.
		PlayerPrefs.SetInt("Card1", 1);
		PlayerPrefs.SetInt("Card3", 3);
		GameObject[] pics;
		var gallery = Gallery(out pics);
		Assert.Equal("movie_card_1,,movie_card_3", string.Join(",", System.Array.ConvertAll(gallery.CardSprite, c => c.spriteName)));
		Assert.Equal("True,False,True", string.Join(",", System.Array.ConvertAll(gallery.CardSprite, c => c.GetComponent<Collider>().enabled)));
		Assert.False(gallery.gameObject.activeSelf);

		gallery.gameObject.SetActive(true);
		var cam = gallery.PictureCamera;
		// A single Ended touch on picture 2, held for one frame and then cleared, should open both
		// picture popups and turn off only that picture's collider.
		EngineHost.SetTouches(new Touch { phase = TouchPhase.Ended, position = cam.WorldToScreenPoint(pics[1].transform.position) });
		EngineHost.Step();
		EngineHost.SetTouches();
		Assert.True(gallery.PictureUpObj.activeSelf && gallery.PicturePopUpObj.activeSelf);
		Assert.False(pics[1].GetComponent<Collider>().enabled);
		Assert.True(pics[0].GetComponent<Collider>().enabled);

		// Closing the picture popup turns picture 2's collider back on. PictureUpOff then also
		// hides the picture and turns off the shared collider.
		gallery.PicturePopUpOff();
		Assert.False(gallery.PicturePopUpObj.activeSelf);
		Assert.True(pics[1].GetComponent<Collider>().enabled);
		gallery.PicturePopUpOn();
		Assert.True(gallery.PicturePopUpObj.activeSelf && gallery.MovieAllCollider.GetComponent<Collider>().enabled);
		gallery.PictureUpOff();
		Assert.False(gallery.PictureUpObj.activeSelf || gallery.MovieAllCollider.GetComponent<Collider>().enabled || pics[1].activeSelf);
		gallery.MoviePopUpOn();
		Assert.True(gallery.MoviePopUpObj.activeSelf);
		gallery.MoviePopUpOff();
		Assert.False(gallery.MoviePopUpObj.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CardGetActionCountsToTheFifthAndShowsTheNewestCard()
	{
		Unity.Reset();
		GameObject[] pics;
		var gallery = Gallery(out pics);
		// All pictures start hidden, so FindLastIndex reports the one that the latest
		// CardGetAction revealed.
		foreach(var p in pics) p.SetActive(false);
		var newest = "";
		// The expected "123333" means calls four to six still show the third picture. After six
		// calls CardGetCnt stays at 5 and Card5 holds 5.
		for(int n = 1; n <= 6; n++)
		{
			gallery.CardGetAction();
			newest += System.Array.FindLastIndex(pics, p => p.activeSelf) + 1;
			gallery.PictureUpOff();
		}
		Assert.Equal("123333", newest);
		Assert.Equal(5, PlayerPrefs.GetInt("CardGetCnt"));
		Assert.Equal(5, PlayerPrefs.GetInt("Card5"));
		Assert.Equal("movie_card_2", gallery.CardSprite[1].spriteName);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// Builds the questionnaire with its ask page shown, its question page hidden and the whole
	/// base inactive, plus a separate Test opener whose answer field points at it.
	/// </summary>
	static AppliQuestionnaire Questionnaire(out Test opener)
	{
		AppliQuestionnaire q = null; Test t = null;
		Unity.Load("Title", () =>
		{
			q = Unity.Add<AppliQuestionnaire>("QuestionnaireBase");
			q.AskPage = Unity.Make("AskPage", q.transform);
			q.QuestionPage = Unity.Make("QuestionPage", q.transform);
			q.QuestionPage.SetActive(false);
			q.gameObject.SetActive(false);
			t = Unity.Add<Test>("Questionnaire");
			t.answer = q;
		});
		opener = t;
		return q;
	}

	[Fact]
	public void QuestionnaireSendsTheChosenBoxesAndEnds()
	{
		Unity.Reset();
		// The stored hash comes back as the first posted form field.
		PlayerPrefs.SetString("hash", "abc");
		Test opener;
		var q = Questionnaire(out opener);
		// Opening through the opener activates the questionnaire and hides the opener itself.
		opener.OnAnswer();
		Assert.True(q.IsActive);
		Assert.False(opener.gameObject.activeSelf);
		q.OnAnswer();
		Assert.True(q.QuestionPage.activeSelf && !q.AskPage.activeSelf);
		// Toggle indices start at zero and the posted values start at one: index 1 posts sex=2 and
		// index 3 posts age=4.
		q.SexToggles[1] = true;
		q.AgeToggles[3] = true;
		q.OnTransmission();
		EngineHost.Run(0.1f);
		var post = Assert.Single(WWW.Requests);
		Assert.Equal("hash=abc,os=1,sex=2,age=4", string.Join(",", post.form.fields.ConvertAll(f => f.Key + "=" + f.Value)));
		Assert.False(q.IsActive);
		// A completed send stores "answered", while the decline paths below store "no".
		Assert.Equal("answered", PlayerPrefs.GetString("questionnaire"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void QuestionnaireDeclineLaterCloseAndEmptyAnswer()
	{
		Unity.Reset();
		Test opener;
		var q = Questionnaire(out opener);
		// The stored value is checked at the start of each pass, so Later and Close must leave it
		// empty, and only the final NoAnswer stores "no".
		foreach(var close in new System.Action[] { q.OnLaterAnswer, q.OnClose, q.OnNoAnswer })
		{
			Assert.Equal("", PlayerPrefs.GetString("questionnaire"));
			q.IsActive = true;
			close();
			Assert.False(q.IsActive);
		}
		Assert.Equal("no", PlayerPrefs.GetString("questionnaire"));

		q.IsActive = true;
		// With nothing chosen and no saved hash, the send still posts: an empty hash and 0 for
		// both choices.
		q.OnTransmission();
		EngineHost.Run(0.1f);
		Assert.Equal("hash=,os=1,sex=0,age=0", string.Join(",", Assert.Single(WWW.Requests).form.fields.ConvertAll(f => f.Key + "=" + f.Value)));
		Assert.Empty(EngineHost.Exceptions);
	}
}
