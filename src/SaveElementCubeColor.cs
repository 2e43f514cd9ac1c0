/*
 * A two-sided cube that changes colour when it is released without the finger moving. Release
 * moves to the next side and plays a press down, a colour tween and a return to the starting local
 * z. Start and RestoreState apply the colour without any animation. Side 1 uses the starting
 * colour and any other side uses altColor. A colour with alpha below 0.01 hides the cube.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SaveElementCubeColor : SaveElement
{
	public Color altColor;
	/// <summary>
	/// The local z the cube is pressed to during the colour change.
	/// </summary>
	protected const float PRESSED_LEVEL = -0.01f;

	protected override void Awake() {
		base.Awake();
		type = SaveElementType.Cube3D;
	}

	protected void Start() {
		SetColor();
	}

	protected override void Release() {
		base.Release();
		// A moved touch counts as a drag, so it leaves the side unchanged.
		if (wasFingerMoved == false) {
			NextSide();
			AnimateColorChange();
		}
	}


	public override void RestoreState(int side, bool hide, bool remove, int count) {
		base.RestoreState(side, hide, remove, count);
		SetColor();
	}


	protected virtual void SetColor() {
		var color = visibleSide == MAIN_SIDE ? orgColor : altColor;
		if (color.a < 0.01f) { // Hide if alpha is 0
			Hide();
		}
		else {
			Show();
			GetComponent<Renderer>().material.color = color;
		}
	}

	protected virtual void AnimateColorChange() {
		var color = visibleSide == MAIN_SIDE ? orgColor : altColor;
		var seq = LeanTween.sequence();
		if (color.a < 0.01f) {
			seq.append(LeanTween.moveLocalZ(gameObject, PRESSED_LEVEL, 0.15f));
			seq.append(() => { Hide(); });
			seq.append(LeanTween.moveLocalZ(gameObject, orgLocalPosition.z, 0.15f));
		}
		else {
			// When the cube was hidden, the press and the colour change take only 0.01 s, so the
			// cube shows up almost at once.
			seq.append(LeanTween.moveLocalZ(gameObject, PRESSED_LEVEL, isHidden ? 0.01f : 0.15f));
			seq.append(LeanTween.color(gameObject, color, isHidden ? 0.01f : 0.2f));
			seq.append(() => { Show(); });
			seq.append(LeanTween.moveLocalZ(gameObject, orgLocalPosition.z, 0.15f));
		}
	}
}
