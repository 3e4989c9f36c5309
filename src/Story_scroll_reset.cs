/*
 * Moves the scroll content back to its origin when clicked.
 */
using UnityEngine;

public class Story_scroll_reset : MonoBehaviour
{
    public RectTransform content;
    public void Onclick()
    {
        content.localPosition = new Vector3(0, 0, 0);
    }
}
