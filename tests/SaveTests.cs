/*
 * Sends StageSave in scene st7 and checks it saves stage 7 as cleared and posts one clear log,
 * then checks that a second save leaves higher saved progress alone.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void StageSaveRaisesProgressOnlyAndPostsTheClearLog()
	{
		Unity.Reset();
		Unity.Load("st7", () => Unity.Add<SavetoSaver>("SavetoSaver"));

		GameObject.Find("SavetoSaver").SendMessage("StageSave");
		Assert.Equal(7, PlayerPrefs.GetInt("ClearStageNo"));
		Assert.Equal("clear", PlayerPrefs.GetString("ClearStage_7"));
		var log = Assert.Single(WWW.Requests);
		Assert.StartsWith(ServerExamination.BaseURL, log.url);
		Assert.Equal("clearstage=7", log.form.fields[0].Key + "=" + log.form.fields[0].Value);

		// Saved progress 9 is above stage 7, so the second save must keep 9 rather than lower it
		// to 7.
		PlayerPrefs.SetInt("ClearStageNo", 9);
		GameObject.Find("SavetoSaver").SendMessage("StageSave");
		Assert.Equal(9, PlayerPrefs.GetInt("ClearStageNo"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
