/*
 * A trigger that InputManager places just beyond the judgement ray: any collider tagged "Note"
 * that enters is scored at level 4 and deactivated.
 */
using UnityEngine;

public class NoteDestroyer : MonoBehaviour
{
    public ScoringManager _ScoringManager;
    // Start is called before the first frame update
    void Start()
    {
        _ScoringManager = _ScoringManager.GetComponent<ScoringManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Note")
        {
            Note Note = other.GetComponent<Note>();

            _ScoringManager.scoring(4, Note.difficulty);
            other.gameObject.SetActive(false);
        }
    }
}
