/*
 * Debug panel that shows Skill_DATA.debag, lets buttons raise or lower it, and toggles the enemy
 * flag, which Start resets to false.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skillset_Debag : MonoBehaviour {

    public Text text;
    public Skill_DATA _Skill_DATA;

    public Slider _Slider;
	// Use this for initialization
	void Start ()
    {
        text.text = ""+_Skill_DATA.debag;
        _Skill_DATA.enemy = false;
    }

    public void togle()
    {
           _Skill_DATA.enemy = !_Skill_DATA.enemy;
    }

    public void Onpuls()
    {
        // The text is refreshed after each change so it matches the counter.
        _Skill_DATA.debag++;
        text.text = "" + _Skill_DATA.debag;
    }

    public void Onmainus()
    {
        _Skill_DATA.debag--;
        text.text = "" + _Skill_DATA.debag;
    }

}
