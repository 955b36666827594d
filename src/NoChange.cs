/*
 * Shows the current stage number on up to two digit sprites when the scene name starts with "st".
 */
using UnityEngine;

public class NoChange : MonoBehaviour {

    [SerializeField]
    UISprite[] Nums;
    int NowStage;

    void Start()
    {
        //現在のシーンが[s1～s16]であるか判定する
        if (Application.loadedLevelName.Substring(0, 2) == "st")
        {
            NowStage = int.Parse(Application.loadedLevelName.Substring(2));
            // Below 10, one digit is shown and the second sprite is hidden; stage 14 sets the
            // sprites to "1" and "4".
            if (NowStage < 10)
            {
                Nums[0].spriteName = NowStage.ToString();
                Nums[1].gameObject.SetActive(false);
            }
            else
            {
                Nums[0].spriteName = ((NowStage / 10) % 10).ToString();
                Nums[1].spriteName = ((NowStage / 1) % 10).ToString();
            }
        }
    }
}
