/*
 * Slides menus in and out through SlideInMenu in a staged order. One level pairs a shared menu
 * view with a chosen page. A second level swaps the current page for another. Two flags flip on
 * every call, so open and close calls must alternate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// スクロールビュー一覧表示時、大項目選択で現在表示したものを消してから表示したい場合-
// そうでない場合は DefaultView にアタッチ
// Buttonの値はDefaultViewを含めた表示するObjをObjectに格納
public class Config_swich_view : MonoBehaviour
{
    public SlideInMenu _menu_view;
    private SlideInMenu now_view;
    bool show_menu = true;
    bool show_next = true;
    public void Onclick(GameObject obj)
    {
        SlideInMenu _slide = obj.GetComponent<SlideInMenu>();
        // now_view is the page last passed to Onclick, and next_open and next_close slide it out
        // and back in. Onclick must therefore run before nextOnclick.
        now_view = _slide;
        if(show_menu)
        {
            StartCoroutine(open(_slide));
            show_menu = false;
        }
        else
        {
            StartCoroutine(close(_slide));
            show_menu = true;
        }
    }
    public void nextOnclick(GameObject obj)
    {
        SlideInMenu _slide = obj.GetComponent<SlideInMenu>();
        if (show_next)
        {
            StartCoroutine(next_open(_slide));

            show_next = false;
        }
        else
        {
            StartCoroutine(next_close(_slide));
            show_next = true;
        }
    }

    IEnumerator open(SlideInMenu view)
    {
        _menu_view.SlideIn();
        // When opening, the shared menu gets 0.4 s before the page slides in; closing waits 0.3 s
        // the other way round.
        yield return new WaitForSeconds(0.4f);
        view.SlideIn();
        yield return 0;
    }
    IEnumerator close(SlideInMenu view)
    {
        view.SlideOut();
        yield return new WaitForSeconds(0.3f);
        _menu_view.SlideOut();
        yield return 0;
    }
    IEnumerator next_open(SlideInMenu view)
    {
        now_view.SlideOut();
        yield return new WaitForSeconds(0.4f);
        view.SlideIn();
        yield return 0;
    }
    IEnumerator next_close(SlideInMenu view)
    {
        view.SlideOut();
        yield return new WaitForSeconds(0.3f);
        now_view.SlideIn();
        yield return 0;
    }
    public void reset()
    {
        // Sets the second level back so that the next nextOnclick opens rather than closes.
        show_next = true;
    }
}
