/*
 * Exposes Application.OpenURL as a public method that takes the address to open.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public void Link(string url)
    {
        Application.OpenURL(url);
    }
}
