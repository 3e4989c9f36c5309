/*
 * Holds one story entry's data for its node's button listener.
 */
using UnityEngine;

public class bookdata : MonoBehaviour
{
	public string filepath;
	public int page;
	public int chapter;
	public string title;
}
