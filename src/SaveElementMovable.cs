/*
 * Makes a SaveElement draggable by touch through Lean Touch. Awake marks its LeanSelectable as
 * movable. Each Update, while the element is selected and a finger has moved, Translate turns the
 * accumulated screen delta into a world position, which is clamped to the rectangle spanned by
 * TopLeft and BottomRight when both are set. PickUp shifts the element on z and enlarges it.
 * Release restores z and tweens the scale back.
 */
using UnityEngine;
using Lean.Touch;

public class SaveElementMovable : SaveElement
{
    /// <summary>
    /// These are the z offsets added to the original z while picked up (the larger offset when
    /// PickAbove is set) and the x/y scale factor; e.g. an original scale of 1 becomes 1.4.
    /// </summary>
    const float PICKED_DISTANCE = -0.1f;
    const float PICKED_DISTANCE_ABOVE = -1.1f;
    const float PICKED_SCALE = 1.4f;
    [Tooltip("The camera the translation will be calculated using (default = MainCamera)")]
    public Camera Camera;

    public GameObject TopLeft;
    public GameObject BottomRight;
    public bool PickAbove;

    override protected void Awake()
    {
        base.Awake();
        GetComponent<LeanSelectable>().IsMovable = true;
    }

    override protected void Update()
    {
        base.Update();

        if (GetComponent<LeanSelectable>().IsSelected && wasFingerMoved)
        {
            Translate();
        }
    }

    void Translate()
    {
        // Get the camera
        if (LeanTouch.GetCamera(ref Camera))
        {
            // Get the world position of this finger
            var screenPoint = Camera.WorldToScreenPoint(transform.position);
            screenPoint += (Vector3)screenDelta;
            // The delta is zeroed once applied so the same finger movement is not added again next
            // frame.
            screenDelta = Vector2.zero;

            // Convert the screen point back to world
            var worldPosition = Camera.ScreenToWorldPoint(screenPoint);

            // Max area for a token on the table
            // TopLeft and BottomRight make a rectangle where we keep the Token
            if (TopLeft != null && BottomRight != null)
            {
                // Min and Max make the clamp work whichever marker actually lies further left or
                // lower.
                float minX = Mathf.Min(TopLeft.transform.position.x,
                    BottomRight.transform.position.x);
                float maxX = Mathf.Max(TopLeft.transform.position.x,
                    BottomRight.transform.position.x);
                float minY = Mathf.Min(TopLeft.transform.position.y,
                    BottomRight.transform.position.y);
                float maxY = Mathf.Max(TopLeft.transform.position.y,
                    BottomRight.transform.position.y);

                worldPosition.Set(Mathf.Clamp(worldPosition.x, minX, maxX), Mathf.Clamp(worldPosition.y, minY, maxY),
                    worldPosition.z);
            }

            // Update the position of this transform
            transform.position = worldPosition;
        }
    }

    override protected void PickUp()
    {
        base.PickUp();

        var p = transform.position;
        // Z is set from orgPosition rather than the current z, so repeated pick-ups do not stack
        // offsets.
        p.z = orgPosition.z + (PickAbove ? PICKED_DISTANCE_ABOVE : PICKED_DISTANCE);
        transform.position = p;

        var s = transform.localScale;
        s.x = orgScale.x * PICKED_SCALE;
        s.y = orgScale.y * PICKED_SCALE;
        transform.localScale = s;
    }

    override protected void Release()
    {
        base.Release();

        var p = transform.position;
        p.z = orgPosition.z;
        transform.position = p;

        // Z snaps back at once, while the scale returns over a 0.2 s tween.
        LeanTween.scale(gameObject, orgScale, 0.2f);
    }
}
