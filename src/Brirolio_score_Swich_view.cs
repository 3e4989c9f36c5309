/*
 * Slides the score detail view in and out, tracking its state in show_detail, and switches to the
 * performing view.
 */
using UnityEngine;

/// <summary>
/// 楽譜詳細ビューの開閉と、演奏(覚醒)ビューへの切り替え。
/// </summary>
public class Brirolio_score_Swich_view : MonoBehaviour
{
    public SlideInMenu _detail_view;
    public GameObject awake_view;
    public Popups _confirem_view;
    bool show_detail = false;

    public void Onclick()
    {
        if (show_detail)
        {
            _detail_view.SlideOut();
        }
        else
        {
            _detail_view.SlideIn();
        }
        show_detail = !show_detail;
    }

    public void Onclick_awake(bool awake)
    {
        awake_view.SetActive(awake);
        if (awake)
        {
            _confirem_view.Close();
            // An open detail view is closed through Onclick so that show_detail stays in step with
            // the view.
            if (show_detail)
            {
                Onclick();
            }
        }
    }
}
