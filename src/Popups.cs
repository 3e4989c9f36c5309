/*
 * Plays a popup's open and close scale tweens and, through UniRx subscriptions, records in State
 * which tween last finished.
 */
using UnityEngine;
using UniRx;

public class Popups : MonoBehaviour
{
    public TweenScale open;
    public TweenScale close;

    /// <summary>
    /// Until a tween ends, State keeps its default value, Open, the enum's first member.
    /// </summary>
    public Popups.State state
    {
        get;
        private set;
    }

    void Start()
    {
        open.Setup (this.gameObject);
        open.scaleEndAsObservable.Subscribe (_ => this.state = Popups.State.Open);

        close.Setup (this.gameObject);
        close.scaleEndAsObservable.Subscribe (_ => this.state = Popups.State.Close);
    }

    public void Open()
    {
        this.open.Play ();
    }

    public void OtherOpen()
    {
        this.open.Play();
    }

    public void Close()
    {
        this.close.Play ();
    }

    public enum State
    {
        Open,
        Close,
        UnUsed,
    }
}
