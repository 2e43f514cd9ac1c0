using UnityEngine;

/// <summary>
/// Pans and pinch-zooms the camera and keeps its view inside the TopLeft/BottomRight markers.
/// </summary>
public class CameraMove : MonoBehaviour
{
	/// <summary>The camera that will be zoomed</summary>
	[Tooltip("The camera that will be zoomed")]
	public Camera Camera;

	/// <summary>If you want the mouse wheel to simulate pinching then set the strength of it here</summary>
	[Tooltip("If you want the mouse wheel to simulate pinching then set the strength of it here")]
	[Range(-1f, 1f)]
	public float WheelSensitivity = -0.2f;
	[Range(-2f, 2f)]
	public float ScaleX = -1f;
	[Range(-2f, 2f)]
	public float ScaleY = -1f;

	/// <summary>The TopLeft max camera position</summary>
	[Tooltip("The TopLeft max camera position")]
	public GameObject TopLeft;

	/// <summary>The Bottomright maxi camera position</summary>
	[Tooltip("The Bottomright maxi camera position")]
	public GameObject BottomRight;

	/// <summary>The camera distance range</summary>
	[Tooltip("The camera distance range")]
	[Range(-200f, 200f)]
	public float DistanceMin;
	[Tooltip("The camera distance range")]
	[Range(-200f, 200f)]
	public float DistanceMax;

	/// <summary>This stores the current pinch ratio, which will be applied to DistanceRatio.
	/// 1 = no change, 1.1 = 10% zoom in, 0.9 = 10% zoom out.
	/// This value exponentially decays back to 1.</summary>
	private float pinchRatio = 1f;

	public TokenSelect TokenSelector;

	/// <summary>
	/// These gesture totals build up across frames until movement passes the threshold, so small
	/// jitter on a tap does not move the camera.
	/// </summary>
	private Vector3 worldDelta;
	private Vector2 screenDelta;
	private const float MOVE_THRESHOLD = 16; // pixels/finger

	private bool wasFingerMoved;


	protected virtual void OnEnable() {
		Lean.Touch.LeanTouch.OnFingerDown += FingerDown;
		Lean.Touch.LeanTouch.OnFingerUp += FingerUp;
	}

	protected virtual void OnDisable() {
		Lean.Touch.LeanTouch.OnFingerDown -= FingerDown;
		Lean.Touch.LeanTouch.OnFingerUp -= FingerUp;
	}

	/// <summary>
	/// Each new touch starts from identity values, so a tap cannot apply movement left over from
	/// the last touch.
	/// </summary>
	private void FingerDown(Lean.Touch.LeanFinger finger) {
		pinchRatio = 1f;
		worldDelta = Vector3.zero;
		screenDelta = Vector2.zero;
		wasFingerMoved = false;
	}

	private void FingerUp(Lean.Touch.LeanFinger finger) {
		// nothing to do
	}


	protected virtual void LateUpdate() {
		if (Lean.Touch.LeanTouch.GetCamera(ref Camera) == true) {
			// Get the fingers we want to use
			var fingers = Lean.Touch.LeanTouch.GetFingers(true, 0);
			// The board pans when two fingers are down, or when no movable token is selected. One
			// finger dragging a movable token does not pan.
			if (fingers.Count == 2 || TokenSelector == null || !TokenSelector.IsAnyMovableSelected()) {
				// Increment the acculumators
				worldDelta += Lean.Touch.LeanGesture.GetWorldDelta(fingers, Mathf.Abs(Camera.transform.position.z), Camera);
				pinchRatio *= Lean.Touch.LeanGesture.GetPinchRatio(fingers, WheelSensitivity);
				screenDelta += Lean.Touch.LeanGesture.GetScreenDelta(fingers);

				// Once movement passes the threshold, the camera follows every frame until the
				// next finger down.
				if (screenDelta.magnitude > MOVE_THRESHOLD || Mathf.Abs(pinchRatio - 1) > 0.001) {
					wasFingerMoved = true;
				}

				if (wasFingerMoved) {
					// Modify position
					var position = Camera.transform.position;
					position.x += worldDelta.x * ScaleX;
					position.y += worldDelta.y * ScaleY;

					// Modify distance
					position.z *= pinchRatio;

					// Clamp pos & dis
					position.z = Mathf.Clamp(position.z, DistanceMin, DistanceMax);

					Camera.transform.position = position;

					// BOUNDARY

					// Get camera world boundary
					var cameraTopLeft = Camera.ScreenToWorldPoint(new Vector3(0f, Screen.height, Mathf.Abs(Camera.transform.position.z)));
					var cameraBottomRight = Camera.ScreenToWorldPoint(new Vector3(Screen.width, 0f, Mathf.Abs(Camera.transform.position.z)));

					// Measure distance to max boundary
					var distanceTopLeft = cameraTopLeft - TopLeft.transform.position;
					var distanceBottomRight = cameraBottomRight - BottomRight.transform.position;

					float deltaX = 0f;
					float deltaY = 0f;

					// Shifts the camera back inside when a view edge goes past a boundary marker.
					if (distanceTopLeft.x < 0) {
						deltaX -= distanceTopLeft.x;
					}
					if (distanceBottomRight.x > 0) {
						deltaX -= distanceBottomRight.x;
					}

					if (distanceTopLeft.y > 0) {
						deltaY -= distanceTopLeft.y;
					}
					if (distanceBottomRight.y < 0) {
						deltaY -= distanceBottomRight.y;
					}


					// Prevent camera from moving to central point of map
					if (cameraBottomRight.x - cameraTopLeft.x > BottomRight.transform.position.x - TopLeft.transform.position.x) {
						deltaX = -(Camera.transform.position.x - ((BottomRight.transform.position.x + TopLeft.transform.position.x) / 2f));
					}

					if (cameraTopLeft.y - cameraBottomRight.y > TopLeft.transform.position.y - BottomRight.transform.position.y) {
						deltaY = -(Camera.transform.position.y - ((BottomRight.transform.position.y + TopLeft.transform.position.y) / 2f));
					}

					position.x += deltaX;
					position.y += deltaY;

					// Moving camera back to boundary
					Camera.transform.position = position;

					// Reset the accumulators back to identity values
					pinchRatio = 1;
					worldDelta = Vector3.zero;
					screenDelta = Vector2.zero;
				}
			}
		}
	}
}
