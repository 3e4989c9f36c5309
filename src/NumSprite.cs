using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number (combo, level, bonus). The digits are drawn by a Text.
/// </summary>
public class NumSprite : MonoBehaviour
{
    public Text Number;

    public void init(int number)
    {
        setnumber(number);
    }

    public void setnumber(int number)
    {
        Number.text = string.Empty + number;
    }
}
