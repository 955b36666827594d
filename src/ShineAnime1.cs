/*
 * Does the same switch as ShineAnime, but sets a UI2DSprite's sprite2D; Start must run first, and
 * two sprites must be assigned.
 */
using UnityEngine;

public class ShineAnime1 : MonoBehaviour {

    UI2DSprite Shine;

    [SerializeField]
    Sprite[] ShineSprite;

    void Start()
    {
        Shine = gameObject.GetComponent<UI2DSprite>();
    }

    public void Change0()
    {
        Shine.sprite2D = ShineSprite[0];
    }

    public void Change1()
    {
        Shine.sprite2D = ShineSprite[1];
    }

}
