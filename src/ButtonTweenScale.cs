/*
 * Gives a quick press pulse by scaling from the starting scale up to pressed and back, each half
 * taking interval/2 seconds (0.05 s with the defaults).
 */
using UnityEngine;
using System.Collections;

public class ButtonTweenScale : BaseObject
{
    [SerializeField]
    Vector2 pressed = Vector2.one * 1.03f;

    [SerializeField]
    float interval = 0.1f;

    Vector2 initscale;

    bool isinit;

    bool tweenstart = false;

    protected override void Awake()
    {
        Init();
    }

    void Init()
    {
        // The guard lets StarUp call Init before Awake has run, without capturing the rest scale
        // twice or running base.Awake twice.
        if (isinit) return;
        base.Awake();

        initscale = LocalScale;
        isinit = true;
    }

    public void StarUp()
    {
        // Calls made during a pulse are ignored, so the scale always returns to initscale before a
        // new pulse can start.
        if (tweenstart) return;
        Init();
        tweenstart = true;
        StartCoroutine(ITween());
    }

    IEnumerator ITween()
    {
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float half = interval / 2;

        while (diff <= half)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            // The last frame can overshoot half, but Lerp clamps its t to 1, so the scale lands
            // exactly on pressed and later on initscale.
            var scale = Vector2.Lerp(initscale, pressed, diff / half);
            LocalScale = scale;
            yield return null;
        }

        starttime = Time.timeSinceLevelLoad;
        diff = Time.timeSinceLevelLoad - starttime;

        while (diff <= half)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            var scale = Vector2.Lerp(pressed, initscale, diff / half);
            LocalScale = scale;
            yield return null;
        }

        tweenstart = false;
    }
}
