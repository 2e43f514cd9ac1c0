/*
 * Walks a camera through the board setup steps of one type, with an intro screen before them and
 * an outro screen after them. Init gathers the matching BoardSetupStep children of a BoardSetup,
 * sets the step to 0 and moves the camera. PreviousStep and NextStep change the step counter,
 * whose setter updates the step label and the enabled state of both buttons. TranslateCamera then
 * tweens the camera to the step and shows that step's text. The camera transform recorded in
 * OnEnable is the target for the intro and outro, and is put back on disable or by
 * ResetCameraPosition.
 */
using I18N.DotNet;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardSetupStepsManager : MonoBehaviour
{
	public Camera setupCamera;
	public Text stepValueText;
	public Text screenTitle;
	public Button previousButton;
	public Button nextButton;
	public Scrollbar scrollbar;


	# region Camera movement
	[System.Serializable]
	public class CameraMovementCfg
	{
		public float time;
		public LeanTweenType ease;
	}
	[Header("Camera movement")]
	public CameraMovementCfg stepFirst;
	public CameraMovementCfg stepDefault;
	public CameraMovementCfg stepLast;
	# endregion


	private const string i18nKeyForStep = "Step";
	private const string i18nKeyForStartStep = "BoardSetupStartStep";
	private const string i18nKeyForEndStep = "BoardSetupEndStep";

	/// <summary>
	/// Replaced by Init, so these keys pick the intro and outro texts for each kind of setup.
	/// </summary>
	private string i18nKeyForIntro = "BoardSetupIntro";
	private string i18nKeyForOutro = "BoardSetupOutro";

	private TextMeshProUGUI stepInfoText;

	/// <summary>
	/// Null until Init runs, so Init must come before PreviousStep or NextStep.
	/// </summary>
	private List<BoardSetupStep> steps;

	private System.Action onReady;

	private int _currentStep;
	/// <summary>
	/// Step 0 is the intro, 1 to steps.Count are real steps, and steps.Count + 1 is the outro.
	/// Negative values are stored as 0, but values above the count are stored as given. With 3
	/// steps, value 2 shows the translated Step text followed by "2 / 3", with both buttons
	/// enabled.
	/// </summary>
	private int currentStep {
		get {
			return _currentStep;
		}
		set {
			_currentStep = value;
			if (value <= 0) {
				_currentStep = 0;
				stepValueText.text = I18n.instance.GetValue(i18nKeyForStartStep);
				previousButton.GetComponent<Button>().interactable = false;
				nextButton.GetComponent<Button>().interactable = true;
			}
			else if (value > steps.Count) {
				stepValueText.text = I18n.instance.GetValue(i18nKeyForEndStep);
				previousButton.GetComponent<Button>().interactable = true;
				nextButton.GetComponent<Button>().interactable = false;
			}
			else {
				stepValueText.text = I18n.instance.GetValue(i18nKeyForStep) + " " + value.ToString() + " / " + steps.Count.ToString();
				previousButton.GetComponent<Button>().interactable = true;
				nextButton.GetComponent<Button>().interactable = true;
			}
		}
	}


	private Vector3 startPosition;
	private Quaternion startRotation;


	protected virtual void OnEnable() {
		startPosition = setupCamera.transform.position;
		startRotation = setupCamera.transform.rotation;
	}

	protected virtual void OnDisable() {
		setupCamera.transform.position = startPosition;
		setupCamera.transform.rotation = startRotation;
	}

	public void Init(BoardSetupStep.Type type, BoardSetup setup, string screenTitle, string keyForIntro, string keyForOutro, System.Action onReady) {
		this.screenTitle.text = screenTitle;

		steps = new List<BoardSetupStep>();
		// Passing true also takes steps on inactive objects; the list order sets the step
		// numbering.
		foreach (BoardSetupStep step in setup.GetComponentsInChildren<BoardSetupStep>(true)) {
			if (step.type == type) {
				steps.Add(step);
			}
		}

		i18nKeyForIntro = keyForIntro;
		i18nKeyForOutro = keyForOutro;

		this.onReady = onReady;
		currentStep = 0;
		TranslateCamera();
	}

	public void PreviousStep() {
		currentStep--;
		if (currentStep < 0) {
			currentStep = 0;
		}
		TranslateCamera();
	}

	public void NextStep() {
		currentStep++;
		// The setter does not clamp upward, so this keeps the counter on the outro. With 3 steps,
		// Next on 4 gives 5, which is set back to 4.
		if (currentStep > steps.Count + 1) {
			currentStep = steps.Count + 1;
		}
		TranslateCamera();
	}

	public void Ready() {
		if (onReady != null) {
			onReady.Invoke();
		}
		// Runs after the callback, whatever the callback did.
		scrollbar.value = 1;
	}

	public void ResetCameraPosition() {
		setupCamera.transform.position = startPosition;
		setupCamera.transform.rotation = startRotation;
	}


	/// <summary>
	/// Steps are 1-based here, so steps[currentStep - 1] is the step being shown. Tweens still running
	/// from the step before are cancelled first, so they cannot move the camera after this one.
	/// </summary>
	private void TranslateCamera() {
		LeanTween.cancel(gameObject);
		if (currentStep <= 0) {
			SetStepInfoText(I18n.instance.GetValue(i18nKeyForIntro));
			LeanTween.value(gameObject, setupCamera.transform.position, startPosition, stepFirst.time).setOnUpdate((Vector3 x) => {
				setupCamera.transform.position = x;
			}).setEase(stepFirst.ease);
			// Only the position is tweened here; the rotation snaps back at once.
			setupCamera.transform.rotation = startRotation;
		}
		else if (currentStep > steps.Count) {
			SetStepInfoText(I18n.instance.GetValue(i18nKeyForOutro));
			LeanTween.value(gameObject, setupCamera.transform.position, startPosition, stepLast.time).setOnUpdate((Vector3 x) => {
				setupCamera.transform.position = x;
			}).setEase(stepLast.ease);
			setupCamera.transform.rotation = startRotation;
		}
		else {
			// The step number is 1-based, so step 1 is list element 0.
			SetStepInfoText(steps[currentStep - 1].GetDescription());
			LeanTween.value(gameObject, setupCamera.transform.position, steps[currentStep - 1].transform.position, stepDefault.time).setOnUpdate((Vector3 x) => {
				setupCamera.transform.position = x;
			}).setEase(stepDefault.ease);
			// Only the step's x angle is followed; the camera keeps its own y and z angles.
			RotateCameraTo(steps[currentStep - 1].transform.eulerAngles.x);
		}
	}

	/// <summary>
	/// Each update rebuilds the rotation from the tweened x and the camera's current y and z
	/// angles.
	/// </summary>
	private void RotateCameraTo(float xAngle) {
		// If the angles are more than 180 degrees apart, the tween goes through 0 (through 360 when it
		// starts above 180) and then to xAngle, taken below 0 when it is above 180. This avoids the
		// long way round. For example, going from 10 to 350 becomes 10 → 0 → -10, and back
		// 350 → 360 → 10.
		if (Mathf.Abs(setupCamera.transform.eulerAngles.x - xAngle) > 180) {
			LeanTween.value(gameObject, setupCamera.transform.eulerAngles.x, xAngle > 180f ? 0f : 360f, 0.25f).setOnUpdate((float x) => {
				setupCamera.transform.rotation = Quaternion.Euler(new Vector3(x, setupCamera.transform.eulerAngles.y, setupCamera.transform.eulerAngles.z));
			}).setOnComplete(() => {
				LeanTween.value(gameObject, setupCamera.transform.eulerAngles.x, xAngle > 180f ? xAngle - 360f : xAngle, 0.25f).setOnUpdate((float x) => {
					setupCamera.transform.rotation = Quaternion.Euler(new Vector3(x, setupCamera.transform.eulerAngles.y, setupCamera.transform.eulerAngles.z));
				});
			});
		}
		else {
			LeanTween.value(gameObject, setupCamera.transform.eulerAngles.x, xAngle, 0.5f).setOnUpdate((float x) => {
				setupCamera.transform.rotation = Quaternion.Euler(new Vector3(x, setupCamera.transform.eulerAngles.y, setupCamera.transform.eulerAngles.z));
			});
		}
	}

	IEnumerator InfoTextShow(string text) {
		yield return new WaitForSecondsRealtime(0.016f); // wait until the end of frame (16 ms)
		// Looked up on every call as the first TextMeshProUGUI on this object or its children; it
		// is shown only after its text is set.
		stepInfoText = GetComponentInChildren<TextMeshProUGUI>();
		stepInfoText.text = text;
		stepInfoText.gameObject.SetActive(true);
	}

	private void SetStepInfoText(string text) {
		// The text goes through both conversions before display, and the display itself is delayed
		// by InfoTextShow.
		text = RegexCalculation.UpdateTextWithCalc(text);
		text = text.ReplacePicBrackets();
		StartCoroutine(InfoTextShow(text));
	}

}
