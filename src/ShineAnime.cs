/*
 * Switches its SpriteRenderer between the first two ShineSprite entries through Change0 and
 * Change1, which need Start to have run first.
 */
using UnityEngine;

public class ShineAnime : MonoBehaviour {

    SpriteRenderer Shine;

    [SerializeField]
    Sprite[] ShineSprite;

    void Start()
    {
        Shine = gameObject.GetComponent<SpriteRenderer>();
    }

    public void Change0()
    {
        Shine.sprite = ShineSprite[0];
    }

    public void Change1()
    {
        Shine.sprite = ShineSprite[1];
    }

}
