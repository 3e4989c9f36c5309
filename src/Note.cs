/*
 * Tips the note 90 degrees about x once, then moves it along its own negative z axis by note_speed
 * units per second on each physics step.
 */
using UnityEngine;

public class Note : MonoBehaviour {
    public float note_speed;
    public float timing;
    public bool? touch_flag;
    public float difficulty;
    bool flag = true;
    private float globalDeltatime;

    void Start() {
        // Cached once, so later changes to fixedDeltaTime won't change the step size.
        globalDeltatime = Time.fixedDeltaTime;
        this.transform.Rotate(90, 0.0f, 0.0f);
    }

    void FixedUpdate() {
        transform.Translate(0, 0, -1 * note_speed * globalDeltatime);
    }
}
