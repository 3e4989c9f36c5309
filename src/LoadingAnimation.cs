/*
 * Drives the loading overlay. Fadein activates FadeIn and every image. FadeOut sets the animator
 * Speed to 1, then hides the images after 0.5 seconds and _FadeOut after another 0.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingAnimation : MonoBehaviour {

    public GameObject FadeIn;
    public GameObject _FadeOut;
    public GameObject[] images;
	public Animator Fade;

    public void FadeOut(){
		
        Fade.SetFloat("Speed",1);
        StartCoroutine(delet_icon());
    }

    IEnumerator delet_icon(){
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < images.Length; i++){
            images[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.5f);
        _FadeOut.SetActive(false);
        yield break;
    }

    public void Fadein(){
        FadeIn.SetActive(true);
        for (int i = 0; i < images.Length; i++){
            images[i].SetActive(true);
        }
    }
}
