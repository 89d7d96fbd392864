/*
 * Persistent loader that survives scene changes and drives the real scene load. MainModel first
 * loads the loading scene. When that scene arrives, this object loads MainModel.sceneIndexToLoad
 * asynchronously and reports progress from 0 to 1 through its event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingModel : MonoBehaviour {
	public System.Action<float> onUpdateLoadProgressEvent;
	private static LoadingModel _instance;

	public static LoadingModel instance {
		get { return _instance; }
	}
	void Awake() {
		_instance = this;
		// The whole root is kept, so DestroyLoader removes the whole root too.
		DontDestroyOnLoad(transform.root.gameObject);
	}
	public void DestroyLoader() {
		Destroy(transform.root.gameObject);
	}
	void OnLevelWasLoaded(int level) {
		// Only the loading scene starts a load; arriving at the target scene does nothing here.
		if(level == (int)SCENE.Scene_Loading) {
			StartCoroutine(LoadScene(MainModel.instance.sceneIndexToLoad));
		}
	}

	private IEnumerator LoadScene(int sceneIndex) {
		if(onUpdateLoadProgressEvent != null) {
			onUpdateLoadProgressEvent(0);
		}
		// Leaves one frame between reporting 0 and starting the load.
		yield return null;
		AsyncOperation loadOperation = SceneManager.LoadSceneAsync(sceneIndex);
		while(!loadOperation.isDone) {
			if(onUpdateLoadProgressEvent != null) {
				onUpdateLoadProgressEvent(loadOperation.progress);
			}
			yield return null;
		}
		// Unity reports async load progress only up to about 0.9, so this final 1 fills the bar.
		if(onUpdateLoadProgressEvent != null) {
			onUpdateLoadProgressEvent(1);
		}
	}
}
