/*
 * Turns mouse or first-touch drags into one-frame tap and swipe flags read through the public
 * properties. Each Update clears the flags, records a start point on press, and measures the drag
 * from there. A drag longer than 125 pixels sets swipeUp or swipeDown and resets, so one press
 * gives at most one swipe.
 */
using UnityEngine;
using UnityEngine.UI;

public class Swipe : MonoBehaviour
{
    private bool tap, swipeUp, swipeDown;
    private bool isDragging = false;
    private Vector2 startTouch, swipeDelta;

    // Update is called once per frame
    void Update()
    {
        // Flags hold only for the frame that set them, so readers must poll them in that same
        // frame.
        tap = swipeDown =swipeUp = false;
        if (Input.GetMouseButtonDown(0))
        {
            tap = true;
            isDragging = true;
            startTouch = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
            Reset();
        }

        if (Input.touches.Length != 0)
        {
            Debug.Log("Up up up!");
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                tap = true;
                isDragging = true;
                startTouch = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                isDragging = false;
                Reset();
            }
        }
        swipeDelta = Vector2.zero;
        if (isDragging)
        {
            if (Input.touches.Length != 0)
            {
                // When a touch exists it wins over the mouse.
                swipeDelta = Input.touches[0].position - startTouch;
            }
            else if (Input.GetMouseButton(0))
            {
                swipeDelta = (Vector2)Input.mousePosition - startTouch;
            }
        }
        // For example, a drag of (30, -130) is about 133 long, past 125, so it counts as down.
        if (swipeDelta.magnitude > 125)
        {
            //which dir?
            if (swipeDelta.y < 0)
            {
                swipeDown = true;
            }
            else
            {
                swipeUp = true;
                Debug.Log("Up up up!");
            }
            Reset();
        }
    }
    void Reset()
    {
        startTouch = swipeDelta = Vector2.zero;
        isDragging = false;
    }

    //получаем обращение к приватным переменным из класса
    public bool Tap { get { return tap; } }
    public Vector2 SwipeDelta { get { return swipeDelta; } }
    public bool SwipeUp { get { return swipeUp; } }
    public bool SwipeDown { get { return swipeDown; } }
}
