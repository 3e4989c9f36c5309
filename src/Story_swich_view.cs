/*
 * Toggles a pair of sliding panels. Opening slides the chapter view in, then the given view 0.4
 * seconds later; closing slides them out in reverse order with a 0.3 second gap.
 */
using System.Collections;
using UnityEngine;

public class Story_swich_view : MonoBehaviour
{
	public SlideInMenu _Chapter_view;
	/// <summary>
	/// A single flag serves every panel passed to Onclick.
	/// </summary>
	bool show_menu = true;
	public void Onclick(GameObject obj)
	{
		//ビューを開閉する処理
		SlideInMenu _view = obj.GetComponent<SlideInMenu>();

		if (show_menu)
		{
			StartCoroutine(open(_view));
			show_menu = false;
		}
		else
		{
			StartCoroutine(close(_view));
			show_menu = true;
		}
	}

	IEnumerator open(SlideInMenu view)
	{
		_Chapter_view.SlideIn();
		yield return new WaitForSeconds(0.4f);
		view.SlideIn();
		yield return 0;
	}

	IEnumerator close(SlideInMenu view)
	{
		view.SlideOut();
		yield return new WaitForSeconds(0.3f);
		_Chapter_view.SlideOut();
		yield return 0;
	}
}
