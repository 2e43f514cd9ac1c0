/*
 * A three-sided colour cube: side 1 uses the starting colour, side 2 altColor and side 3
 * side3Color. It overrides how SaveElementCubeColor picks a colour, and any side whose colour has
 * alpha below 0.01 hides the cube instead of painting it.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SaveElementCube3Color : SaveElementCubeColor
{
	public Color side3Color;
	
	protected override void Awake() {
		base.Awake();
		type = SaveElementType.Cube3D;
		// With three sides, NextSide wraps 3 → 1.
		numberOfSides = 3;
	}

	protected override void SetColor() {
		var color = GetSideColor();
		if (color.a < 0.01f) { // Hide if alpha for given side is 0
			Hide();
		}
		else {
			Show();
			GetComponent<Renderer>().material.color = color;
		}
	}

	protected override void AnimateColorChange() {
		var color = GetSideColor();
		var seq = LeanTween.sequence();
		if (color.a < 0.01f) {
			seq.append(LeanTween.moveLocalZ(gameObject, PRESSED_LEVEL, 0.15f));
			seq.append(() => { Hide(); });
			seq.append(LeanTween.moveLocalZ(gameObject, orgLocalPosition.z, 0.15f));
		}
		else {
			seq.append(LeanTween.moveLocalZ(gameObject, PRESSED_LEVEL, isHidden ? 0.01f : 0.15f));
			seq.append(LeanTween.color(gameObject, color, isHidden ? 0.01f : 0.2f));
			seq.append(() => { Show(); });
			seq.append(LeanTween.moveLocalZ(gameObject, orgLocalPosition.z, 0.15f));
		}
	}

	/// <summary>
	/// Any side number other than 2 or 3 falls back to the starting colour.
	/// </summary>
	private Color GetSideColor() {
		Color color;
		switch (visibleSide) {
			case MAIN_SIDE + 1:
				color = altColor;
				break;
			case MAIN_SIDE + 2:
				color = side3Color;
				break;
			default:
				color = orgColor;
				break;
		}
		return color;
	}
}
