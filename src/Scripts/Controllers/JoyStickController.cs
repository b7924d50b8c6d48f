/*
 * Turns mouse or touch drags into one of six direction presses on the hero. While the pointer
 * stays within a radius of the stick's resting anchored position, the stick follows it and the
 * drag angle picks a direction. Picking a new direction first releases the previous one, and
 * lifting the pointer or leaving the radius releases it and snaps the stick back. lastPressed
 * holds the one direction currently held, so each press and its release reach the hero once.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoyStickController : MonoBehaviour {
    private Vector2 defPosition;
    /// <summary>
    /// Radius in the same units as anchoredPosition; the pointer counts as on the stick only when
    /// strictly inside it.
    /// </summary>
    private float maxRadius = 160f;
    private bool isTouched;
    /// <summary>
    /// Empty means no direction is held, which UnPress treats as nothing to release.
    /// </summary>
    private string lastPressed = string.Empty;

    private HeroController heroController;

    private const string TOP = "top";
    private const string RIGHT_TOP = "right_top";
    private const string LEFT_TOP = "left_top";
    private const string RIGHT = "right";
    private const string LEFT = "left";
    private const string BOTTOM = "bottom";

	// Use this for initialization
	void Start () {
        defPosition = GetComponent<RectTransform>().anchoredPosition;

        // Requires an object tagged Player that carries a HeroController to exist when Start runs.
        heroController = GameObject.FindGameObjectWithTag("Player").GetComponent<HeroController>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0)) {
            isTouched = true;
        }

        if (Input.GetMouseButtonUp(0)) {
            MouseUp();
        }

        // A press anywhere sets isTouched, but a press outside the radius is released again on the
        // same frame without any hero call.
        if (isTouched) {
            if (IsInRadius()) {
                // Screen pixels divided by the parent's scale give the position in
                // anchoredPosition units, the same conversion IsInRadius uses.
                float newX = Input.mousePosition.x / this.transform.parent.localScale.x;
                float newY = Input.mousePosition.y / this.transform.parent.localScale.y;

                GetComponent<RectTransform>().anchoredPosition = new Vector2(newX, newY);
                MakeDirection(defPosition, GetComponent<RectTransform>().anchoredPosition);
            } else {
                // Leaving the radius acts like lifting the pointer and clears isTouched, so the
                // drag does not resume until a new press.
                MouseUp();
            }
        }
	}

    private void MouseUp () {
        UnPress();
        isTouched = false;
        GetComponent<RectTransform>().anchoredPosition = defPosition;
        lastPressed = string.Empty;
    }

    private void MakeDirection (Vector2 defPosition, Vector2 newPosition) {
        // Caculate 360 degree
        float degree = Mathf.Atan2(defPosition.x - newPosition.x, defPosition.y - newPosition.y) * 180 / Mathf.PI;

        // Bottom spans ±67.5 degrees. There are no lower diagonals. Exact boundary values such as
        // 0, 67.5 or 112.5 match no sector and reach Undefined, leaving the current press held. A
        // press is sent only when the sector changes, not every frame.
        if ((degree < 67.5f && degree > 0f) || (degree > -67.5f && degree < 0)) {
            if (lastPressed != BOTTOM) {
                print(BOTTOM);
                UnPress();
                heroController.BottomDown();
                lastPressed = BOTTOM;
            }
        } else if (degree < 112.5f && degree > 67.5f) {
            if (lastPressed != LEFT) {
                print(LEFT);
                UnPress();
                heroController.LeftDown();
                lastPressed = LEFT;
            }
        } else if (degree < 157.5f && degree > 112.5f) {
            if (lastPressed != LEFT_TOP) {
                print(LEFT_TOP);
                UnPress();
                heroController.LeftTopDown();
                lastPressed = LEFT_TOP;
            }
        } else if ((degree < -157.5f) || degree > 157.5f) {
            if (lastPressed != TOP) {
                print(TOP);
                UnPress();
                heroController.TopDown();
                lastPressed = TOP;
            }
        } else if (degree < -112.5f && degree > -157.5f) {
            if (lastPressed != RIGHT_TOP) {
                print(RIGHT_TOP);
                UnPress();
                heroController.RightTopDown();
                lastPressed = RIGHT_TOP;
            }
        } else if (degree < -67.5f && degree > -112.5f) {
            if (lastPressed != RIGHT) {
                print(RIGHT);
                UnPress();
                heroController.RightDown();
                lastPressed = RIGHT;
            }
        } else {
            print("Undefined");
        }
    }

    /// <summary>
    /// Sends the release matching lastPressed and does nothing when nothing is held. It does not
    /// clear lastPressed, so callers set it afterwards.
    /// </summary>
    private void UnPress () {
        switch (lastPressed) {
            case LEFT:
                heroController.LeftUp();
                break;
            case LEFT_TOP:
                heroController.LeftTopUp();
                break;
            case RIGHT:
                heroController.RightUp();
                break;
            case RIGHT_TOP:
                heroController.RightTopUp();
                break;
            case TOP:
                heroController.TopUp();
                break;
            case BOTTOM:
                heroController.BottomUp();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Compares the straight-line distance from rest with maxRadius. Example: offset (120, 90)
    /// gives 150, inside 160; offset (130, 100) gives about 164, outside.
    /// </summary>
    private bool IsInRadius () {
        float newX = Input.mousePosition.x / this.transform.parent.localScale.x;
        float newY = Input.mousePosition.y / this.transform.parent.localScale.y;

        float diffX = defPosition.x - newX;
        float diffY = defPosition.y - newY;

        if (diffX < 0) {
            diffX *= -1;
        }

        if (diffY < 0) {
            diffY *= -1;
        }

        float distance = Mathf.Sqrt(diffX * diffX + diffY * diffY);

        if (maxRadius > distance) {
            return true;
        }
        return false;
    }
}
