/*
 * Shows each Splash object in turn for 2.5 seconds while the Title scene loads in the background,
 * then activates Title once loading reaches 0.9.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using Facebook.Unity;
using LitJson;


public class Splash_Start : MonoBehaviour {
	public GameObject[] Splash;

	[SerializeField]
	private User_DATA _User_DATA;


	void Start(){
		eeatPlugin.CPI("YOUR_API_KEY","YOUR_API_UUID_KEY","","","YOUR_APP_KEY");

		Debug.logger.logEnabled = false;

		StartCoroutine(wait_Splash());
	}


	private IEnumerator wait_Splash(){
        AsyncOperation async = SceneManager.LoadSceneAsync("Title");
        async.allowSceneActivation = false;
		for(var i = 0;i < Splash.Length;i++ ){
			Splash[i].SetActive(true);
			yield return new WaitForSeconds(2.5f);
		}
        // While activation is held back, Unity stops load progress at 0.9, so this loop ends there
        // rather than at 1.
        while(async.progress < 0.9f){
			yield return new WaitForEndOfFrame();
		}
        async.allowSceneActivation = true;

	}
}
