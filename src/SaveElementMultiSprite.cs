/*
 * Shows one sprite per side on a tappable SaveElement, where side 0 or a side with no sprite means
 * hidden. A tap advances the side and animates the change. A hold on a non-movable element fades
 * it out. After either action the element calls back into its SaveElementGroup so that exclusive
 * and expandable members stay consistent. Set chooses a side on Awake, on restore and for the
 * group itself. The animation depends on the sprite count and on whether the element is movable.
 * Flip, spin and swap raise the sorting order while they run, then run an optional follow-up
 * action.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(SpriteRenderer))]
public class SaveElementMultiSprite : SaveElement
{
    public List<Sprite> Sprites;    //image per each side from 1 (0 invisible)

    override protected void Awake()
    {
        base.Awake();
        // The side count follows the sprite list, so a null list leaves zero sides and Set hides
        // the element.
        numberOfSides = Sprites != null ? Sprites.Count : 0;
        Set(visibleSide);
        CheckEnabledGroup();
    }

    override protected void Release()
    {
        base.Release();
        // A plain tap advances the side; the group check runs only after the animation, so it sees
        // the final side.
        if (!wasFingerMoved && !wasHeld)
        {
            NextSide();
            AnimateShow(() => { CheckGroups(); });
        }

        // A hold on a fixed element fades it out; on movable elements a hold is used for dragging
        // instead.
        if (wasHeld && !IsMovable())
        {
            AnimateHide(() => { CheckGroups(); });
        }
    }

    public override void RestoreState(int side, bool hide, bool remove, int count)
    {
        // The side's sprite is set first, so a saved hidden or removed state is not shown again.
        Set(side);
        base.RestoreState(side, hide, remove, count);
        // Passing true removes surplus group members on restore instead of only resetting them.
        CheckGroups(true);
    }

    void CheckGroups(bool removeTooMany = false)
    {
        if (Group != null)
        {
            Group.CheckExclusives(this, removeTooMany);
            Group.CheckExpandables(removeTooMany);
        }

        CheckEnabledGroup();
    }

    void CheckEnabledGroup()
    {
        // A child named EnableGroup, if present, is active only while IsVisibleOtherSide is true.
        var ena = transform.Find("EnableGroup");
        if (ena != null)
        {
            if (IsVisibleOtherSide())
                ena.gameObject.SetActive(true);
            else
                ena.gameObject.SetActive(false);
        }
    }

    public void Set(int side, bool animated = false)
    {
        // A side outside 1..numberOfSides, or one whose slot holds no sprite, hides the element;
        // e.g. with 3 sprites, Set(0) and Set(4) both hide.
        if (side <= 0 || side > numberOfSides || Sprites == null || side > Sprites.Count || Sprites[side - 1] == null)
        {
            Hide();
        }
        else
        {
            // An animated change only sets visibleSide here, and the tween swaps the sprite
            // partway through; setting the side already shown updates at once.
            if (animated && visibleSide != side)
            {
                visibleSide = side;
                AnimateShow();
            }
            else
            {
                visibleSide = side;
                GetComponent<SpriteRenderer>().sprite = Sprites[side - 1];
                Show();
            }
        }
    }

    void AnimateShow(System.Action later = null)
    {
        // Exactly two sprites get a card-style flip; any other count gets a spin when movable or a
        // slide-up swap otherwise.
        if (visibleSide == 0 || Sprites == null || visibleSide > Sprites.Count || Sprites[visibleSide - 1] == null)
        {
            AnimateHide(later);
        }
        else if (Sprites.Count != 2)
        {
            if (IsMovable())
                MultiFlip(later);
            else
                Swap(later);
        }
        else
        {
            Flip(later);
        }
    }

    void AnimateHide(System.Action later = null)
    {
        // An element that is already hidden skips the fade, and the later action is not run in
        // that case.
        if (!isHidden)
        {
            var mySequence = LeanTween.sequence(true);
            mySequence.append(LeanTween.alpha(gameObject, 0.5f, 0.2f));
            mySequence.append(() => { Hide(); });
            mySequence.append(later);
        }
    }

    void Flip(System.Action later = null)
    {
        // Sorting order 99 draws the element above its neighbours during the tween, and the final
        // steps restore orgSortingOrder.
        GetComponent<SpriteRenderer>().sortingOrder = 99;

        var mySequence = LeanTween.sequence(true);

        mySequence.append(LeanTween.scale(gameObject, new Vector3(1.6f, 1.6f, 1), 0.2f));
        mySequence.append(LeanTween.scale(gameObject, new Vector3(0.2f, 1.8f, 1), 0.2f));
        mySequence.append(() =>
        {
            GetComponent<SpriteRenderer>().sprite = Sprites[visibleSide - 1];
            Show();
        });
        mySequence.append(() => { CheckEnabledGroup(); });
        mySequence.append(LeanTween.scale(gameObject, new Vector3(1.6f, 1.6f, 1), 0.2f));
        mySequence.append(LeanTween.scale(gameObject, new Vector3(1f, 1f, 1), 0.2f));
        mySequence.append(() => { GetComponent<SpriteRenderer>().sortingOrder = orgSortingOrder; });
        mySequence.append(later);
    }

    void MultiFlip(System.Action later = null)
    {
        // The new sprite is read before the tween starts, so the sprite swapped in is fixed at
        // that moment.
        var newSprite = Sprites[visibleSide - 1];
        if (GetComponent<RandomElementRotation>() != null)
        {
            GetComponent<RandomElementRotation>().RotateRandomly();
        }

        GetComponent<SpriteRenderer>().sortingOrder = 99;
        var mySequence = LeanTween.sequence(true);

        // Two 180-degree turns make one full turn, with the sprite replaced at the halfway point.
        mySequence.append(LeanTween.rotateAroundLocal(gameObject, Vector3.back, 180f, 0.15f));
        mySequence.append(() =>
        {
            GetComponent<SpriteRenderer>().sprite = newSprite;
            Show();
        });
        mySequence.append(LeanTween.rotateAroundLocal(gameObject, Vector3.back, 180f, 0.15f).setEaseOutBounce());
        mySequence.append(() => { GetComponent<SpriteRenderer>().sortingOrder = orgSortingOrder; });
        mySequence.append(later);
    }

    void Swap(System.Action later = null)
    {
        var newSprite = Sprites[visibleSide - 1];
        if (GetComponent<RandomElementRotation>() != null)
        {
            GetComponent<RandomElementRotation>().RotateRandomly();
        }

        GetComponent<SpriteRenderer>().sortingOrder = 99;
        var mySequence = LeanTween.sequence(true);

        // The element lifts by half the new sprite's height above its original local y, faster
        // when starting hidden, then drops back.
        mySequence.append(LeanTween.moveLocalY(gameObject, orgLocalPosition.y + newSprite.bounds.size.y / 2f,
            isHidden ? 0.05f : 0.15f));
        mySequence.append(() =>
        {
            GetComponent<SpriteRenderer>().sprite = newSprite;
            Show();
        });
        mySequence.append(() => { CheckEnabledGroup(); });
        // Full alpha undoes the half-transparent fade that AnimateHide leaves.
        mySequence.append(LeanTween.alpha(gameObject, 1f, 0.01f));
        mySequence.append(LeanTween.moveLocalY(gameObject, orgLocalPosition.y, 0.15f));
        mySequence.append(() => { GetComponent<SpriteRenderer>().sortingOrder = orgSortingOrder; });
        mySequence.append(later);
    }
}
