/*
 * A movable SaveElement with its original sprite and an optional ReverseSide sprite. A tap,
 * detected on release, plays a squash tween that advances the side midway. Restoring state
 * reapplies the sprite for the current side.
 */
using UnityEngine;
using Lean.Touch;

[RequireComponent(typeof(SpriteRenderer))]
public class SaveElementMovableToken : SaveElementMovable
{
    public Sprite ReverseSide;

    override protected void Release()
    {
        base.Release();

        if (wasTapped) SwapSide();
    }

    public override void RestoreState(int side, bool hide, bool remove, int count)
    {
        base.RestoreState(side, hide, remove, count);
        SetSide();
    }

    void SetSide()
    {
        if (ReverseSide == null) return;
        // Side 1 shows the original sprite, and any other side shows ReverseSide.
        GetComponent<SpriteRenderer>().sprite = visibleSide == 1 ? orgSprite : ReverseSide;
    }

    private void SwapSide()
    {
        if (ReverseSide == null) return;

        var mySequence = LeanTween.sequence(true);
        mySequence.append(LeanTween.scale(gameObject, new Vector3(1.6f, 1.6f, 1), 0.2f));
        mySequence.append(LeanTween.scale(gameObject, new Vector3(1.8f, 0.2f, 1), 0.2f));
        // The side and sprite change while the token is squashed flat, which hides the swap.
        mySequence.append(() => { NextSide(); SetSide(); });
        mySequence.append(LeanTween.scale(gameObject, new Vector3(1.6f, 1.6f, 1), 0.2f));
        mySequence.append(LeanTween.scale(gameObject, new Vector3(1f, 1f, 1), 0.2f));
    }
}
