/*
 * Starts an asynchronous scene load from a persistent component, first restoring normal time
 * scale, clearing sync readiness and opening a waiting timer.
 */
using UnityEngine;
using System.Collections;

public class SILOADING : MonoBehaviour {
	private static SILOADING  instance;
	private bool IsLoadGame;
	private AsyncOperation async;



	public SILOADING() {
	}

	public static SILOADING Instance {
		get {
			return instance; 
		}
	}

	void Awake() {
		instance = this;
		// Keeps this object, and its running load coroutine, alive across the scene change.
		DontDestroyOnLoad(this);
	}
	
	public void LoadAsync( SIDEFINE.ESceneType eSceneType ) {
		Time.timeScale = 1.0f;
		IsLoadGame = false;

		SIINFO.Instance.SyncReady = false;
		SIUI.Instance.OpenWaitingTimer();

		StartCoroutine(StartLoad((int)eSceneType) );
	}

	IEnumerator StartLoad(int index) {
		if (!IsLoadGame) {
			IsLoadGame = true;
			async = Application.LoadLevelAsync(index);
			while (!async.isDone) yield return true;
		}
	}
}
