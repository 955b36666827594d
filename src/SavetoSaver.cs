/*
 * Records that the current stage was cleared and reports it with a "clearstage" log entry.
 */
using UnityEngine;

public class SavetoSaver : MonoBehaviour {

    string StageNo;
    // Use this for initialization
    void Start()
    {
        // The scene name minus its first two characters is the stage number, so "st7" gives "7";
        // StageSave needs Start to have run first.
        StageNo = Application.loadedLevelName.Substring(2);
    }

    public void StageSave()
    {
        int ClearStageNum = PlayerPrefs.GetInt("ClearStageNo", 0);
        int Save = int.Parse(StageNo);
        // ClearStageNo only ever rises, so replaying stage 3 after clearing stage 7 keeps 7.
        if (Save > ClearStageNum)
        {
            PlayerPrefs.SetInt("ClearStageNo", Save);
        }
        //雑誌ではこちらが必要
        PlayerPrefs.SetString("ClearStage_" + StageNo, "clear");

        //クリアログ送信
        ActTransmission.PostData cpd = new ActTransmission.PostData("clearstage", StageNo);
        StartCoroutine(
            ActTransmission.DataTransmission.LogToServer(
                false,
                new ActTransmission.PostData[] { cpd })
            );
    }

}
