/*
 * Base behaviour for a selectable board piece whose state is a visible side number plus hidden and
 * removed flags. RestoreState sets that state and the query methods read it back. Awake records
 * the piece's starting position, scale, sprite, colour and sorting order, and turns off
 * LeanSelectable movement. While the piece is selected, Update adds up finger movement and hold
 * time. OnSelect resets those values and picks the piece up, and OnSelectUp sorts the touch into
 * tap or hold before calling Release, which subclasses override. Hide keeps the object active with
 * its renderer off and an optional placeholder, while Remove deactivates it.
 */
using I18N.DotNet;
using Lean.Touch;
using System.Text.RegularExpressions;
using UnityEngine;

[RequireComponent(typeof(LeanSelectable))]
public class SaveElement : LeanSelectableBehaviour
{
	public int saveId = 0;
	public Sprite Placeholder;

	protected Vector3 orgPosition;
	protected Vector3 orgLocalPosition;
	protected Vector3 orgScale;
	protected Sprite orgSprite;
	protected Color orgColor;
	protected int orgSortingOrder;

	[HideInInspector] public SaveElementGroup Group;

	public enum SaveElementType { Token2D, Cube3D, Players }
	/// <summary>
	/// Awake sets Token2D; subclasses overwrite it after calling base.Awake.
	/// </summary>
	protected SaveElementType type;

	protected bool wasTapped;
	protected bool wasHeld;
	protected bool wasFingerMoved;

	protected Vector2 screenDelta;

	public const int MAIN_SIDE = 1;
	/// <summary>
	/// Sides run from MAIN_SIDE to this count, which is 2 unless a subclass changes it.
	/// </summary>
	protected int numberOfSides;
	protected int visibleSide;
	protected bool isHidden;
	protected bool isRemoved;

	private const float MOVE_THRESHOLD = 16; // pixels/finger
	private float holdTime;

	protected const int PICKED_SORTING_ORDER = 99;
	protected const float PLACEHOLDER_ALPHA = 0.5f;

	protected virtual void Awake() {
		type = SaveElementType.Token2D;

		GetComponent<LeanSelectable>().IsMovable = false;

		// Read from the shared material; it is default when there is no Renderer.
		orgColor = GetComponent<Renderer>() == null ? default : GetComponent<Renderer>().sharedMaterial.color;
		orgPosition = transform.position;
		orgLocalPosition = transform.localPosition;
		orgScale = transform.localScale;
		orgSprite = GetComponent<SpriteRenderer>() != null ? GetComponent<SpriteRenderer>().sprite : null;
		// Falls back to 1 when there is no SpriteRenderer; Release restores this value.
		orgSortingOrder = GetComponent<SpriteRenderer>() != null ? GetComponent<SpriteRenderer>().sortingOrder : 1;
		numberOfSides = 2;
		visibleSide = MAIN_SIDE;
		isHidden = false;
		isRemoved = false;
	}


	public bool IsMovable() {
		return GetComponent<LeanSelectable>().IsMovable;
	}


	protected virtual void Update() {
		if (base.GetComponent<LeanSelectable>().IsSelected) {
			var fingers = LeanTouch.GetFingers(true, 1, base.GetComponent<LeanSelectable>());
			if (fingers != null) {
				// Movement is added up only under the one-finger condition, and counts once it
				// passes 16 pixels. Otherwise the touch counts as moved at once, so it can end
				// neither as a tap nor as a hold.
				if (LeanTouch.GetFingers(false, 1, null) != null) {
					var screenDelta = LeanGesture.GetScreenDelta(fingers);
					this.screenDelta += screenDelta;
					if (this.screenDelta.magnitude > MOVE_THRESHOLD) {
						wasFingerMoved = true;
					}
				}
				else {
					wasFingerMoved = true;
				}
			}
			// Grows on every selected frame, even when no finger list was returned.
			holdTime += Time.deltaTime;
		}
	}
	protected override void OnSelect(LeanFinger finger) {
		// Start the timer
		holdTime = 0;

		wasFingerMoved = false;
		wasTapped = false;
		wasHeld = false;

		screenDelta = Vector2.zero;

		// Uses the same one-finger test as Update; under any other result the piece is not picked
		// up and the touch is marked as moved.
		if (LeanTouch.GetFingers(false, 1, null) != null) {
			// Only pick tokens when touching with one finger
			PickUp();
		}
		else {
			wasFingerMoved = true;
		}
	}

	protected override void OnSelectUp(LeanFinger finger) {
		// A touch held 0.3 s without moving is a tap, 1.2 s is a hold, and 0.7 s is neither.
		// Release runs in every case.
		if (holdTime < 0.4f && wasFingerMoved == false) {
			wasTapped = true;
		}
		if (holdTime > 1f && wasFingerMoved == false) {
			wasHeld = true;
		}
		Release();
	}

	protected virtual void PickUp() {
		var rend = gameObject.GetComponent<SpriteRenderer>();
		if (rend != null) {
			// Draws the picked piece above sprites with a lower sorting order until Release.
			rend.sortingOrder = PICKED_SORTING_ORDER;
		}
	}

	protected virtual void Release() {
		var rend = gameObject.GetComponent<SpriteRenderer>();
		if (rend != null) {
			rend.sortingOrder = orgSortingOrder;
		}
	}


	/// <summary>
	/// The count is not used here. Hide wins over remove, and the side is stored without a range
	/// check.
	/// </summary>
	public virtual void RestoreState(int side, bool hide, bool remove, int count) {
		visibleSide = side;

		if (hide) {
			Hide();
		}
		else if (remove) {
			Remove();
		}
		else {
			Show();
		}
	}

	/// <summary>
	/// With a group, the group picks the next side; otherwise the side goes up by one. Any result
	/// above numberOfSides wraps to MAIN_SIDE, so with 2 sides it goes 1 → 2 → 1.
	/// </summary>
	protected int NextSide() {
		if (Group != null) {
			visibleSide = Group.NextExclusiveSide(visibleSide);
		}
		else {
			visibleSide++;
		}
		if (visibleSide > numberOfSides) {
			visibleSide = MAIN_SIDE;
		}
		return visibleSide;
	}

	public int VisibleSide() {
		return visibleSide;
	}

	public bool IsVisibleMainSide() {
		// A hidden piece counts as showing neither side.
		return !isHidden && visibleSide == MAIN_SIDE;
	}

	public bool IsVisibleOtherSide() {
		return !isHidden && visibleSide > MAIN_SIDE;
	}

	public bool IsHidden() {
		return isHidden;
	}

	public bool IsRemoved() {
		return isRemoved;
	}


	protected virtual void Show() {
		isHidden = false;
		isRemoved = false;

		gameObject.SetActive(true);
		if (GetComponent<SpriteRenderer>() != null) {
			GetComponent<SpriteRenderer>().enabled = true;
		}
		else if (GetComponent<Renderer>() != null) {
			GetComponent<Renderer>().enabled = true;
		}

		// HidePlaceholder clears the sprite, so the sprite is saved first and put back afterwards;
		// a placeholder left from hiding gives way to the piece's own sprite.
		if (GetComponent<SpriteRenderer>() != null) {
			var sprite = GetComponent<SpriteRenderer>().sprite;
			HidePlaceholder();
			GetComponent<SpriteRenderer>().sprite = Placeholder != null && sprite == Placeholder ? orgSprite : sprite;
		}
	}

	protected virtual void Hide() {
		isHidden = true;
		isRemoved = false;

		// The object stays active so that the placeholder can still be drawn in place of the
		// piece.
		gameObject.SetActive(true);
		if (GetComponent<SpriteRenderer>() != null) {
			GetComponent<SpriteRenderer>().enabled = false;
		}
		else if (GetComponent<Renderer>() != null) {
			GetComponent<Renderer>().enabled = false;
		}

		HideCounter();
		ShowPlaceholder();
	}

	public virtual void Remove() {
		isHidden = true;
		isRemoved = true;

		// isHidden is also set, so both IsVisible queries return false for a removed piece.
		gameObject.SetActive(false);
	}

	protected virtual void ShowPlaceholder() {
		if (Placeholder != null && GetComponent<SpriteRenderer>() != null) {
			GetComponent<SpriteRenderer>().sprite = Placeholder;
			GetComponent<SpriteRenderer>().enabled = true;

			var color = GetComponent<SpriteRenderer>().color;
			// The placeholder is drawn at half alpha, and HidePlaceholder brings the alpha back to
			// 1.
			color.a = PLACEHOLDER_ALPHA;
			GetComponent<SpriteRenderer>().color = color;
		}
	}

	protected virtual void HidePlaceholder() {
		if (Placeholder != null && GetComponent<SpriteRenderer>() != null) {
			GetComponent<SpriteRenderer>().sprite = null;

			var color = GetComponent<SpriteRenderer>().color;
			color.a = 1f;
			GetComponent<SpriteRenderer>().color = color;
		}
	}

	protected void ShowCounter(int number, int maxNumber) {
		// The number is padded to two digits, so 7 adds "07" to the prefix.
		string resourceName = Configuration.instance.resourcesPrefixes.setupCounter + number.ToString("D2");

		// Don't let counter be lonely
		if (number < (maxNumber > 1 ? 1 : 2)) {
			resourceName = null;
		}

		var counter = transform.Find("Counter");
		// Only the "Counter" child is changed, and only while the piece is not hidden. Its
		// renderer is turned on only when a resource name remains.
		if (!isHidden && counter != null && counter.gameObject.GetComponent<Renderer>() != null) {

			if (resourceName != null) {
				var sprite = Resources.Load(resourceName, typeof(Sprite)) as Sprite;
				counter.gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
			}

			counter.gameObject.GetComponent<Renderer>().enabled = resourceName != null ? true : false;
		}
	}

	protected void HideCounter() {
		var counter = transform.Find("Counter");
		if (counter != null && counter.gameObject.GetComponent<Renderer>() != null) {
			// The sprite is cleared, so a later ShowCounter has to load it again.
			counter.gameObject.GetComponent<SpriteRenderer>().sprite = null;
			counter.gameObject.GetComponent<Renderer>().enabled = false;
		}
	}

}
