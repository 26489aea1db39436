/*
 * Turns touch input into down, swipe and release callbacks. Update passes each touch's phase to
 * OnGesture, which keeps fingerUp as an anchor and fingerDown as the latest position. CheckSwipe
 * fires a direction once one axis moves past swipeThreshold and farther than the other. It then
 * moves the anchor, so a long drag can fire several swipes, and the last direction goes to
 * OnActionRelease as an int.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
    private Vector2 fingerDown;
    private Vector2 fingerUp;
    [SerializeField]
    public float swipeThreshold = 20f;
    
    /// <summary>
    /// Reset to NONE on each down, so a release with no swipe reports NONE.
    /// </summary>
    private Direction lastDirection;

    public System.Action OnActionDown = null;
    public System.Action OnActionSwipeUp = null;
    public System.Action OnActionSwipeDown = null;
    public System.Action OnActionSwipeLeft = null;
    public System.Action OnActionSwipeRight = null;
    public System.Action<int> OnActionRelease = null;

    void Update()
    {
        HandleTouch();
    }

    void HandleTouch() {
        if (Input.touchCount == 0) {
            return;
        }
        // Only Began, Moved and Ended are handled; stationary touches change nothing.
        foreach (var touch in Input.touches) {
            if (touch.phase == TouchPhase.Began) {
                OnGesture(GestureEnum.DOWN, touch.position);
            } else if (touch.phase == TouchPhase.Moved) {
                OnGesture(GestureEnum.MOVING, touch.position);
            } else if (touch.phase == TouchPhase.Ended) {
                OnGesture(GestureEnum.RELEASE, touch.position);
            }
        }
    }

    /// <summary>
    /// Maps the left mouse button onto the same three gestures: press, hold and release.
    /// </summary>
    void HandleMouse() {
        if (Input.GetMouseButtonDown(0)) { 
            OnGesture(GestureEnum.DOWN, Input.mousePosition);
        } else if (Input.GetMouseButton(0)) { 
            OnGesture(GestureEnum.MOVING, Input.mousePosition);
        } else if (Input.GetMouseButtonUp(0)) { 
            OnGesture(GestureEnum.RELEASE, Input.mousePosition);
        }

    }

    /// <summary>
    /// An arrow key press emits a down followed by that direction's swipe in one call; releasing
    /// any arrow key emits a release.
    /// </summary>
    void HandleKeys() {
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            OnDown();
            OnSwipeUp();
        } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            OnDown();
            OnSwipeDown();
        } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            OnDown();
            OnSwipeLeft();
        } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            OnDown();
            OnSwipeRight();
        } else if (
            Input.GetKeyUp(KeyCode.UpArrow)   || 
            Input.GetKeyUp(KeyCode.DownArrow) ||
            Input.GetKeyUp(KeyCode.LeftArrow) ||
            Input.GetKeyUp(KeyCode.RightArrow)) {
            OnRelease();
        }
    }

    void OnGesture(GestureEnum gestureEnum, Vector2 position) {
        switch (gestureEnum) {
            case GestureEnum.DOWN: {
                // Both points start at the touch, so the first move is measured from it.
                fingerUp = position;
                fingerDown = position;
                OnDown();
            } break;
            case GestureEnum.MOVING: {
                fingerDown = position;
                CheckSwipe();
            } break;
            // Checking before the release lets a quick flick whose only samples are Began and
            // Ended still fire its swipe.
            case GestureEnum.RELEASE: {
                fingerDown = position;
                CheckSwipe();
                OnRelease();
            } break;
        }
    }

    void CheckSwipe() {
        //Check if Vertical swipe
        if (verticalMove() > swipeThreshold && verticalMove() > horizontalMove()) {
            if (fingerDown.y - fingerUp.y > 0) {
                OnSwipeUp();
            } else if (fingerDown.y - fingerUp.y < 0) {
                OnSwipeDown();
            }
            // Re-anchoring means the next swipe needs another full swipeThreshold of movement past
            // this point.
            fingerUp = fingerDown;
        }
        //Check if Horizontal swipe
        else if (horizontalMove() > swipeThreshold && horizontalMove() > verticalMove()) {
            if (fingerDown.x - fingerUp.x > 0) {
                OnSwipeRight();
            } else if (fingerDown.x - fingerUp.x < 0) {
                OnSwipeLeft();
            }
            fingerUp = fingerDown;
        }
    }

    float verticalMove() {
        return Mathf.Abs(fingerDown.y - fingerUp.y);
    }

    float horizontalMove() {
        return Mathf.Abs(fingerDown.x - fingerUp.x);
    }

    public void OnDown() {
        lastDirection = Direction.NONE;

        if(OnActionDown != null){
            OnActionDown();
        }
    }

    public void OnSwipeUp() {
        lastDirection = Direction.UP;
        
        if(OnActionSwipeUp != null){
            OnActionSwipeUp();
        }
    }

    public void OnSwipeDown() {
        lastDirection = Direction.DOWN;
        
        if(OnActionSwipeDown != null){
            OnActionSwipeDown();
        }
    }

    public void OnSwipeLeft() {
        lastDirection = Direction.LEFT;
        
        if(OnActionSwipeLeft != null){
            OnActionSwipeLeft();
        }
    }

    public void OnSwipeRight() {
        lastDirection = Direction.RIGHT;
        
        if(OnActionSwipeRight != null){
            OnActionSwipeRight();
        }
    }

    public void OnRelease() {
        if (OnActionRelease != null){
            OnActionRelease((int)lastDirection);
        }
    }
}
