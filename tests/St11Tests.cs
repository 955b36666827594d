/*
 * Drives stage 11 through GM_St11, with a three-dial lock on the TV shelf, two memo halves that
 * combine into one, and a recipe that clears the stage. Load checks that both arrow buttons are
 * live and that tapping the shelf gives text 134 before any dial is set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class St11Tests
{


	static void Scene(GM_Base g)
	{
		var items = new[] { Room.Gimmick("Item0", "EntranceShelfUp"), Room.Gimmick("Item1", "EntrancePostUp"), Room.Gimmick("Item2", "TvShelfUp") };
		Stage.Off(items[1]);
		Stage.Off(items[2]);
		Room.ItemGimmick("Memo0", "item_st11memo0_s");
		Room.ItemGimmick("Memo1", "item_st11memo1_s");
		Room.ItemView("item_st11memo2_s");
		Room.ItemView("item_recipe_s");
		var mask = Room.Obj("Mask", null, typeof(MeshRenderer));
		mask.GetComponent<MeshRenderer>().enabled = false;
		Stage.Dials(g, "TvShelfUp").Set("Shine", Stage.Objs<Animation>("Shine", 3)).Set("Mask", mask)
			.Set("Item", items.Select(i => i.GetComponent<SpriteRenderer>()).ToArray());
	}

	static void Load()
	{
		Assert.Equal(new[] { 187, 188 }, Stage.Intro<GM_St11>(11, Scene, 188));
		Assert.True(Room.ToolB.LeftBtn.GetComponent<Collider2D>().enabled && Room.ToolB.RightBtn.GetComponent<UISprite>().enabled);
		Room.Tap("TvShelf");
		Assert.Equal(134, Room.ToolB.OldTextNo);
	}

	[Fact]
	public void DialsAt826OpenTheShelfAndTheRecipeClearsTheStage()
	{
		Load();
		// Sixteen presses wrap the third dial past 9 to 6 and eight presses set the first to 8.
		// The two single presses set the second to 2, so the code 826 is only complete on the last
		// press.
		Stage.Press("TenkeyBtn2", 16);
		Stage.Press("TenkeyBtn0", 8);
		Stage.Press("TenkeyBtn1", 1);
		Assert.Equal(134, Room.ToolB.OldTextNo);
		Stage.Press("TenkeyBtn1", 1);
		Assert.Equal(Stage.DialDigits[6], Room.Get("TenkeyNo2").GetComponent<SpriteRenderer>().sprite);
		Stage.Said(131, 133);
		Assert.False(Room.CloseText());
		Room.Run(0.6f);
		Assert.False(Room.Get("TenkeyBtn0").activeSelf || Room.Get("TvShlefBottomColse").activeSelf);
		Assert.True(Room.Get("TvShlefBottomOpen").activeSelf && Room.Get("Mask").GetComponent<MeshRenderer>().enabled);
		Room.Tap("Item2");
		Assert.Equal("item_recipe_s", Room.ToolT.ItemBox[0].spriteName);
		Stage.Shown(191, 1);
		Stage.Clear(11);
	}

	[Fact]
	public void MemosJoinOnlyWithTheOtherHalfSelectedAndTheShelfHintFollowsTheDials()
	{
		Load();
		// Item2 cannot be taken while the shelf is closed: the tap leaves item slot 0 empty.
		Room.Tap("Item2");
		Assert.False(Room.ToolT.ItemBox[0].enabled);
		Room.Dismiss();
		Room.Tap("Neet");
		Stage.Shown(187, 3);
		Stage.Shown(188, 3);
		Room.Tap("EntranceShelf");
		Room.Tap("Item0");
		Stage.Shown(189, 2);
		Room.Tap("EntrancePost");
		Room.Tap("PostCover");
		Room.Tap("Item1");
		Assert.Equal("item_st11memo1_s", Room.ToolT.ItemBox[1].spriteName);
		Stage.Shown(189, 2);
		Room.Slot(0);
		Room.Slot(0);
		// With slot 0 selected, tapping memo 0 does nothing. With slot 1 selected, the tap merges
		// the halves into memo 2 in slot 0 and empties slot 1.
		Room.Tap("Memo0");
		Assert.True(Room.ToolT.ItemBox[1].enabled);
		Room.Slot(1);
		Room.Tap("Memo0");
		Assert.Equal("item_st11memo2_s", Room.ToolT.ItemBox[0].spriteName);
		Assert.False(Room.ToolT.ItemBox[1].enabled);
		Stage.Shown(190, 0);

		Room.Tap("TvShelf");
		// The same 826 entered dial by dial; after opening, a shelf tap gives texts 131 to 133.
		Stage.Press("TenkeyBtn0", 8);
		Stage.Press("TenkeyBtn1", 2);
		Stage.Press("TenkeyBtn2", 6);
		Room.Run(0.6f);
		Room.Dismiss();
		Room.Tap("TvShelf");
		Stage.Said(131, 133);
		Assert.Empty(EngineHost.Exceptions);
	}
}
