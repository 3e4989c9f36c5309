/*
 * Keeps one page active: Start hides every page except index 0, and Onclick hides them all and
 * then shows the chosen index, which must lie within the array.
 */
using UnityEngine;

public class Change_page : MonoBehaviour
{
    public GameObject[] pages;
    // Use this for initialization
    public void Start()
    {
        for (int i = 1; i < pages.Length; i++)
        {
            pages[i].SetActive(false);
        }
    }

    public void Onclick(int page)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(false);
        }
        pages[page].SetActive(true);
    }
}
