/*
 * A tappable SaveElement that holds a count from 0 to MaxNumberOfElements, shown by the original
 * sprite and a counter. A tap adds one, wrapping past the maximum to 0, and a hold clears the
 * count. Set applies a count on Awake and on restore, hiding the element when the count is 0 or
 * out of range. Showing from hidden fades the sprite back in before the counter appears, and
 * reaching one element can trigger a random rotation.
 */
using UnityEngine;
using Lean.Touch;

[RequireComponent(typeof(Renderer))]
public class SaveElementSprite : SaveElement
{
    [Range(0, 10)] public int MaxNumberOfElements = 1;
    public int NumberOfElements; //0 empty, 1-max random or #

    override protected void Awake()
    {
        base.Awake();
        Set(NumberOfElements);
    }

    override protected void Release()
    {
        base.Release();
        if (!wasFingerMoved && !wasHeld)
        {
            Add();
            AnimateShow();
        }

        if (wasHeld)
        {
            NumberOfElements = 0;
            AnimateHide();
        }
    }

    public override void RestoreState(int side, bool hide, bool remove, int count)
    {
        base.RestoreState(side, hide, remove, count);
        Set(count);
    }

    void Set(int count)
    {
        // Out-of-range counts are not clamped but treated as empty; e.g. with a maximum of 3,
        // Set(5) hides and stores 0.
        if (count <= 0 || count > MaxNumberOfElements)
        {
            NumberOfElements = 0;
            Hide();
        }
        else
        {
            NumberOfElements = count;
            Show();
            ShowCounter(NumberOfElements, MaxNumberOfElements);
        }
    }

    void Add()
    {
        NumberOfElements++;
        // With a maximum of 3, taps go 1, 2, 3, then back to 0, which AnimateShow turns into a
        // hide.
        if (NumberOfElements > MaxNumberOfElements) NumberOfElements = 0;
    }

    void AnimateShow()
    {
        if (NumberOfElements == 0)
        {
            AnimateHide();
        }
        else
        {
            if (isHidden)
            {
                var mySequence = LeanTween.sequence(true);

                // Starting at half alpha matches the level AnimateHide fades to before hiding, so
                // the fade-in continues from there.
                mySequence.append(LeanTween.alpha(gameObject, 0.5f, 0.01f));
                mySequence.append(() => { GetComponent<SpriteRenderer>().sprite = orgSprite; });
                mySequence.append(() => { Show(); });
                mySequence.append(LeanTween.alpha(gameObject, 1f, 0.2f));
                mySequence.append(() => { ShowCounter(NumberOfElements, MaxNumberOfElements); });
            }
            else
            {
                ShowCounter(NumberOfElements, MaxNumberOfElements);
            }

            if (NumberOfElements == 1 && GetComponent<RandomElementRotation>() != null)
                GetComponent<RandomElementRotation>().RotateRandomly();
        }
    }

    void AnimateHide()
    {
        // The counter is hidden at once, even when the element itself is already hidden.
        HideCounter();
        if (!isHidden)
        {
            var mySequence = LeanTween.sequence(true);
            mySequence.append(LeanTween.alpha(gameObject, 0.5f, 0.2f));
            mySequence.append(() => { Hide(); });
        }
    }
}
