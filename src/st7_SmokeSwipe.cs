/*
 * Detects a back-and-forth swipe on this collider and tells GM_St7 once through SmokeSwipeOk. A
 * press sets the start x in world units, drags compare against it, and release clears the
 * positions but not the direction flags, so the two swipes may be made in separate touches.
 */
using UnityEngine;

public class st7_SmokeSwipe : MonoBehaviour {

    [SerializeField]
    GM_St7 GM;

    float firstpos;
    float secondspos;

    bool tap;
    bool rightswipe;
    bool leftswipe;

    //flg for send message
    bool send = true;

    void OnMouseDown()
    {
        tap = true;
        firstpos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
    }

    void OnMouseUp()
    {
        tap = false;
        firstpos = 0;
        secondspos = 0;
    }

    void OnMouseDrag()
    {
        if (tap == true && send == true)
        {
            secondspos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
            float diff = secondspos - firstpos;
            // Each direction needs at least 1.5 world units from the anchor, and once found, the
            // anchor moves to the current x so the opposite swipe is measured from the turning
            // point; from x 0, dragging to 1.6 sets rightswipe, and going back to 0.0 gives -1.6
            // and completes both.
            if (rightswipe == false)
            {
                if (diff >= 1.5f)
                {
                    rightswipe = true;
                    firstpos = secondspos;
                    secondspos = 0;
                }
            }

            if (leftswipe == false)
            {
                if (diff <= -1.5)
                {
                    leftswipe = true;
                    firstpos = secondspos;
                    secondspos = 0;
                }
            }

            if (rightswipe == true && leftswipe == true)
            {
                GM.SmokeSwipeOk();
                // Clearing send stops further checks, so SmokeSwipeOk runs only once.
                send = false;
            }
        }
    }

}
