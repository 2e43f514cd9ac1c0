/*
 * A movable SaveElement that marks itself as the Cube3D type after base setup.
 */
using UnityEngine;
using Lean.Touch;

[RequireComponent(typeof(LeanSelectable))]
public class SaveElementMovableCube : SaveElementMovable
{
    override protected void Awake()
    {
        base.Awake();
        type = SaveElementType.Cube3D;
    }
}
