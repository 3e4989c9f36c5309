using UnityEngine;

/// <summary>
/// On a hold's start note. Stretches the bar to the end note, and keeps a held start on the judge
/// line until it is released, so the release can be judged against the end note's timing.
/// </summary>
public class HoldLineRenderer : MonoBehaviour
{
    public GameObject EndPosition;      //終点のノーツ
    public Transform Line;              //始点から終点までの帯
    public Game_Config _Config;
    private Note _Note;

    void Start()
    {
        _Note = GetComponent<Note>();
    }

    void Update()
    {
        Vector3 pos = transform.position;
        if (_Note.touch_flag == true)
        {
            // 押している間は判定ラインに留める
            if (pos.z < -7.5f)
            {
                pos = new Vector3(pos.x, pos.y, -7.5f);
                transform.position = pos;
            }
            // 終点の判定幅を過ぎても離さなければ、離したものとして流す（判定ラインの先でミスになる）
            float window = 0f;
            for (int i = 0; i < _Config.decision.Length; i++)
            {
                window += _Config.decision[i];
            }
            if (_Config._TimeManager.Music_Time > EndPosition.GetComponent<Note>().timing + window * 2 / 60f)
            {
                _Note.touch_flag = false;
            }
        }
        float length = EndPosition.transform.position.z - pos.z;
        Line.position = new Vector3(pos.x, pos.y, pos.z + length / 2);
        Line.localScale = new Vector3(1f, 1f, length);
    }

    void OnDisable()
    {
        // 始点が判定されるかミスで消えたら終点も消す
        if (EndPosition)
        {
            EndPosition.SetActive(false);
        }
    }
}
