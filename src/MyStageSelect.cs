/*
 * Unlocks one stage button in Awake, enabling its collider and tinting it white when its stage is
 * at most one past the highest cleared stage.
 */
using UnityEngine;

public class MyStageSelect : MonoBehaviour {

    int StageNo;
    UI2DSprite Stage;
    Color White = new Color(1, 1, 1, 1);
    // Use this for initialization
    void Awake()
    {
        // The stage number is the object name after its first two characters, so "st5" gives 5;
        // with 4 saved as cleared, 4 + 1 >= 5 unlocks it.
        StageNo = int.Parse(gameObject.name.Substring(2));
        Stage = gameObject.GetComponent<UI2DSprite>();
        int no = PlayerPrefs.GetInt("ClearStageNo", 0);
        if (no == 0)
            return;
        //no は最後にクリアしたステージ番号
        //StageNoが所持しているステージ番号
        if (no + 1 >= StageNo)
        {
            Stage.GetComponent<Collider2D>().enabled = true;
            Stage.color=White;
        }
    }
}
