/*
 * A trigger that hands each Note-tagged collider to the demo's restart, clearing notes that pass
 * the line.
 */
using UnityEngine;

public class Config_timing_destroy : MonoBehaviour
{
    public Config_timing_demo _Config_timing_demo;
    //音符消去
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Note")
        {
            var _Note = other.GetComponent<Note>();
            _Config_timing_demo.restart();

        }
    }
}
