/*
 * Mirrors LoadingModel's progress on a slider, subscribing in Awake to the model set in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingView : MonoBehaviour {
	[SerializeField] Slider _progress;
	[SerializeField] LoadingModel _model;

	private void Awake() {
		_model.onUpdateLoadProgressEvent += UpdateProgress;
	}

	private void UpdateProgress(float progress) {
		_progress.value = progress;
	}
}
