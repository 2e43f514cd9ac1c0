using System.Collections.Generic;
using Lean.Touch;
using UnityEngine;

/// <summary>
/// Keeps the list of pieces currently held, selected on finger down and released on finger up.
/// </summary>
public class TokenSelect : MonoBehaviour
{
    /// <summary>
    /// Default mask includes every layer but layer 2.
    /// </summary>
    public LayerMask LayerMask = ~4;

    public Camera CameraView;

    public List<LeanSelectable> CurrentSelectables;

    bool selectionDisabled;

    public void EnableSelection(bool enableState)
    {
        selectionDisabled = !enableState;
    }

    protected virtual void OnEnable()
    {
        // Hook events
        LeanTouch.OnFingerDown += FingerDown;
        LeanTouch.OnFingerUp += FingerUp;
    }

    protected virtual void OnDisable()
    {
        // Unhook events
        LeanTouch.OnFingerDown -= FingerDown;
        LeanTouch.OnFingerUp -= FingerUp;
    }

    private void FingerDown(LeanFinger finger)
    {
        // Ignore?
        if (finger.StartedOverGui || selectionDisabled) return;

        // Select the object under this finger, or deselect everything
        Select(finger);
    }

    private void FingerUp(LeanFinger finger)
    {
        // Ignore?
        if (selectionDisabled) return;

        // Loop through all selected objects
        for (var i = CurrentSelectables.Count - 1; i >= 0; i--)
        {
            var selectable = CurrentSelectables[i];

            // Any object for some reason?
            if (selectable != null)
            {
                // Was this object selected by this finger?
                if (selectable.SelectingFinger == finger || selectable.SelectingFinger == null)
                {
                    // Deselect it
                    Deselect(selectable);
                }
            }
            else
            {
                // Remove null/destroyed objects
                CurrentSelectables.RemoveAt(i);
            }
        }
    }

    /// <summary>
    ///     This method selects whatevers under the specified finger (or deselects all)
    /// </summary>
    public void Select(LeanFinger finger)
    {
        // Raycast information
        Component component = null;

        // Try the 3D raycast?
        var ray = finger.GetRay(CameraView);
        var hit = new RaycastHit();

        // 3D colliders are tried first; the 2D overlap at the camera's depth runs only when no 3D
        // hit.
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, LayerMask))
        {
            component = hit.collider;
        }

        // Try the 2D raycast?
        if (component == null)
            component = Physics2D.OverlapPoint(finger.GetWorldPosition(
                Mathf.Abs(CameraView.transform.position.z), CameraView), LayerMask);

        Select(finger, component);
    }

    public void Select(LeanFinger finger, Component component)
    {
        LeanSelectable selectable = null;

        if (component != null)
            // Try and get the selectable associated with this collider, and then select it
            selectable = component.GetComponent<LeanSelectable>();

        if (selectable != null)
        {
            if (CurrentSelectables == null)
                CurrentSelectables = new List<LeanSelectable>();

            // Loop through all selected objects
            for (var i = CurrentSelectables.Count - 1; i >= 0; i--)
            {
                var oldSelectable = CurrentSelectables[i];
                if (oldSelectable != null)
                {
                    // Already selected: re-selecting would fire Select twice for one piece.
                    if (oldSelectable == selectable) return;
                }
                else
                {
                    CurrentSelectables.RemoveAt(i);
                }
            }

            CurrentSelectables.Add(selectable);
            selectable.Select(finger);
        }
    }


    [ContextMenu("Deselect All")]
    public void DeselectAll()
    {
        // Clear the current selectables
        if (CurrentSelectables != null)
        {
            // Loop through all selected objects
            for (var i = CurrentSelectables.Count - 1; i >= 0; i--)
            {
                var selectable = CurrentSelectables[i];

                // Any object for some reason?
                if (selectable != null) selectable.Deselect();
            }

            // Cleared after the loop, so destroyed entries are dropped too.
            CurrentSelectables.Clear();
        }
    }

    public void Deselect(LeanSelectable selectable)
    {
        // Clear the current selectables
        if (CurrentSelectables != null)
        {
            // Loop through all selected objects
            for (var i = CurrentSelectables.Count - 1; i >= 0; i--)
            {
                var oldSelectable = CurrentSelectables[i];

                // Any object for some reason?
                if (oldSelectable != null)
                {
                    if (oldSelectable == selectable)
                    {
                        DeselectAndRemove(oldSelectable);
                        return;
                    }
                }
                else
                {
                    CurrentSelectables.RemoveAt(i);
                }
            }
        }
    }

    private void DeselectAndRemove(LeanSelectable selectable)
    {
        selectable.Deselect();
        CurrentSelectables.Remove(selectable);
    }

    public bool IsAnySelected()
    {
        return CurrentSelectables != null && CurrentSelectables.Count > 0;
    }

    public bool IsAnyMovableSelected()
    {
        if (CurrentSelectables == null) return false;

        foreach (var s in CurrentSelectables)
        {
            // Destroyed entries left in the list are skipped, as in the other loops.
            if (s != null && s.IsMovable) return true;
        }

        return false;
    }
}
