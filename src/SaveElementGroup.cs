/*
 * Coordinates SaveElement components under one of three group rules. Awake points each listed
 * element's Group at this component, and the elements then call CheckExclusives and
 * CheckExpandables after a change and NextExclusiveSide when choosing a side. Exclusive members
 * act like radio buttons, so at most one stays off side 1. Expandable members keep a single empty
 * slot ready after the filled ones, or reveal all at once with AllExpandables. Exclusive-side
 * members never share a side other than the main one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveElementGroup : MonoBehaviour
{
    [Tooltip("only one can show other than MAIN side (radio button)")]
    public List<SaveElement> GroupExclusives;

    [Tooltip("adding place for next one")]
    public List<SaveElement> GroupExpandables;
    [Tooltip("reveal all at once")]
    public bool AllExpandables = false;

    [Tooltip("no two can show the same side but MAIN side")]
    public List<SaveElement> GroupExclusiveSides;

    void Awake()
    {
        if (GroupExclusives != null)
            foreach (var g in GroupExclusives)
            {
                g.Group = this;
            }

        if (GroupExpandables != null)
        {
            foreach (var g in GroupExpandables)
            {
                g.Group = this;
            }

            // Removal is on at start, so extra empty expandable slots are removed before the first
            // frame.
            CheckExpandables(true);
        }

        if (GroupExclusiveSides != null)
            foreach (var g in GroupExclusiveSides)
            {
                g.Group = this;
            }
    }

    public void CheckExclusives(SaveElementMultiSprite touched, bool removeTooMany = false)
    {
        if (GroupExclusives == null || GroupExclusives.Count < 2) return;

        // When the touched element is off its main side, every other member is reset to side 1
        // with animation, and is also removed when removeTooMany is set.
        if (touched.IsVisibleOtherSide())
        {
            foreach (var g in GroupExclusives)
            {
                if (g is SaveElementMultiSprite t && !t.Equals(touched))
                {
                    t.Set(1, true);
                    if (removeTooMany) t.Remove();
                }
            }
        }
        else
        {
            // Otherwise the first member found off its main side is kept and any later one is
            // reset; if none is found, the touched element is set to side 2.
            var found = false;
            foreach (var g in GroupExclusives)
            {
                if (found && g.IsVisibleOtherSide() && g is SaveElementMultiSprite t)
                    t.Set(1, true);
                if (g.IsVisibleOtherSide()) found = true;
            }

            if (!found) touched.Set(2);
        }
    }

    public void CheckExpandables(bool removeTooMany)
    {
        if (GroupExpandables == null || GroupExpandables.Count == 0) return;

        var countVisible = 0;
        var countRemoved = 0;

        // Members that are not off their main side count as empty slots; the first one is kept,
        // and each later one is removed when removeTooMany is set.
        foreach (var g in GroupExpandables)
        {
            if (countVisible > 0 && !g.IsVisibleOtherSide())
            {
                if (removeTooMany) g.Remove();
            }

            if (!g.IsVisibleOtherSide() && !g.IsRemoved())
            {
                countVisible++;
            }

            if (g.IsRemoved()) countRemoved++;
        }

        // If no unremoved empty slot is left, the first member that is not off its main side is
        // set to side 1 to act as the new slot.
        if (countVisible == 0 && !AllExpandables)
        {
            foreach (var g in GroupExpandables)
            {
                if (!g.IsVisibleOtherSide() && g is SaveElementMultiSprite t)
                {
                    t.Set(1);
                    break;
                }
            }
        }

        if (AllExpandables)
        {
            // Every member being an empty slot resets the group: all are removed and only the
            // first returns on side 1.
            if (countVisible == GroupExpandables.Count)
            {
                foreach (var g in GroupExpandables)
                    g.Remove();

                if (GroupExpandables[0] is SaveElementMultiSprite t) t.Set(1);
            }

            // Once the first member is turned and all the others are removed, every member not off
            // its main side is set to side 1, revealing the whole group together.
            if (countRemoved == GroupExpandables.Count - 1 && GroupExpandables[0].IsVisibleOtherSide())
            {
                foreach (var g in GroupExpandables)
                {
                    if (!g.IsVisibleOtherSide() && g is SaveElementMultiSprite t)
                        t.Set(1);
                }
            }
        }
    }

    public int NextExclusiveSide(int side)
    {
        // Without a group, the result is side + 1. Otherwise the side keeps stepping past any side
        // already shown by a member; e.g. side 1 with members on 2 and 3 returns 4.
        if (GroupExclusiveSides == null || GroupExclusiveSides.Count == 0) return side + 1;

        var found = true;
        while (found)
        {
            side++;
            found = false;
            foreach (var g in GroupExclusiveSides)
            {
                if (g.VisibleSide() == side)
                {
                    found = true;
                    break;
                }
            }
        }

        return side;
    }
}
