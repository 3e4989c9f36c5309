/*
 * Holds the image, stock text and name text of one bonus node.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodeBonus : MonoBehaviour
{
    public Image ItemImage;
    public Text ItemStock;
    public Text ItemName;
}
