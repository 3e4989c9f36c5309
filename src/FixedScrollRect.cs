/*
 * Keeps the page offset itself and updates it each frame from the mouse. A press starts a drag
 * that follows the pointer, release picks the nearest page as the target, and later frames ease
 * toward that target.
 */
using UnityEngine;

/// <summary>
/// Paged horizontal scroll: the content is moved by dragging and snaps to whole pages when
/// released. AnchoredPosition is the content's x offset (0 = page 0, -page_width = page 1).
/// </summary>
public class FixedScrollRect : MonoBehaviour
{
    public float page_width = 2208;   //1ページの幅
    public int page_count = 1;        //ページ数

    float anchoredPosition;
    bool dragging;
    float drag_start_mouse;
    float drag_start_pos;
    float target;

    public float AnchoredPosition
    {
        get { return anchoredPosition; }
        set
        {
            // Keeps the offset within the pages: 4 pages of 2208 allow -6624 to 0. Setting the
            // offset also sets target, so a value set from outside is not eased away.
            anchoredPosition = Mathf.Clamp(value, -(page_count - 1) * page_width, 0);
            target = anchoredPosition;
        }
    }

    //表示中のページ
    public int crrent_world
    {
        // Rounds to the nearest page; for example, an offset of -3000 gives 1.36, which is page 1.
        get { return Mathf.Clamp(Mathf.RoundToInt(-anchoredPosition / page_width), 0, page_count - 1); }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            dragging = true;
            drag_start_mouse = Input.mousePosition.x;
            drag_start_pos = anchoredPosition;
        }
        if (dragging)
        {
            AnchoredPosition = drag_start_pos + Input.mousePosition.x - drag_start_mouse;
            if (Input.GetMouseButtonUp(0))
            {
                dragging = false;
                target = crrent_world * -page_width;
            }
            return;
        }
        //離したら一番近いページへ寄せる
        if (anchoredPosition != target)
        {
            // Each frame covers 20% of the remaining distance, and the offset lands exactly on the
            // target once it is within 1 unit.
            anchoredPosition += (target - anchoredPosition) * 0.2f;
            if (Mathf.Abs(target - anchoredPosition) < 1) anchoredPosition = target;
        }
    }

    void OnDisable()
    {
        // Disabling ends any drag and jumps straight to the nearest page without easing.
        dragging = false;
        target = crrent_world * -page_width;
        anchoredPosition = target;
    }
}
