// Stand-in for UniRx.Triggers: Update/FixedUpdateAsObservable through a trigger component on the object; ends with the object.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component) { return Get<ObservableUpdateTrigger>(component).Events; }
        public static IObservable<Unit> FixedUpdateAsObservable(this Component component) { return Get<ObservableFixedUpdateTrigger>(component).Events; }

        static T Get<T>(Component component) where T : ObservableTriggerBase
        {
            var trigger = component.GetComponent<T>();
            if (trigger == null) trigger = component.gameObject.AddComponent<T>();
            return trigger;
        }
    }

    public abstract class ObservableTriggerBase : MonoBehaviour
    {
        // Kept beside the component, not in a field, so an Instantiate copy of the object gets its own stream.
        static readonly ConditionalWeakTable<ObservableTriggerBase, Subject<Unit>> subjects = new ConditionalWeakTable<ObservableTriggerBase, Subject<Unit>>();
        internal IObservable<Unit> Events { get { return subjects.GetValue(this, _ => new Subject<Unit>()); } }
        protected void Raise() { if (subjects.TryGetValue(this, out Subject<Unit> s)) s.OnNext(Unit.Default); }
        void OnDestroy() { if (subjects.TryGetValue(this, out Subject<Unit> s)) s.OnCompleted(); }
    }

    public class ObservableUpdateTrigger : ObservableTriggerBase { void Update() { Raise(); } }
    public class ObservableFixedUpdateTrigger : ObservableTriggerBase { void FixedUpdate() { Raise(); } }
}
