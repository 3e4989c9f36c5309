/*
 * Loads a scene asynchronously behind the loading fade. Activation is held until progress reaches
 * 0.9, then garbage and unused assets are collected and one more second passes before the scene
 * switches. isChangeScenes lets only the first call per instance start a load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ChangeScenes : MonoBehaviour{

	public LoadingAnimation _LoadingAnimation;
	bool isChangeScenes;

	void Start(){
		isChangeScenes = false;
	}

	public void ChangeScene(string scence){
        // Time scale is restored even when a load is already running.
        Time.timeScale = 1;
		if(isChangeScenes){
			return;
		}
		isChangeScenes = true;

        _LoadingAnimation.Fadein ();
		StartCoroutine(LoadScene(scence));       
	}

    IEnumerator LoadScene(string scence){
        AsyncOperation async = SceneManager.LoadSceneAsync(scence);
        async.allowSceneActivation = false;
        while (async.progress < 0.9f){
            yield return new WaitForEndOfFrame();
        }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(1.0f);
        async.allowSceneActivation = true;
    }
}
