// Stand-in for UniRx.Triggers: pointer events of a GameObject as observables, via a small trigger component.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public abstract class ObservablePointerTrigger : MonoBehaviour
    {
        /// <summary>
        /// The subject is never completed here, while UniRx's triggers send OnCompleted when their
        /// GameObject is destroyed.
        /// </summary>
        [NonSerialized]
        internal readonly Subject<PointerEventData> events = new Subject<PointerEventData>();
    }

    public class ObservablePointerDownTrigger : ObservablePointerTrigger, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
            events.OnNext(eventData);
        }
    }

    public class ObservablePointerUpTrigger : ObservablePointerTrigger, IPointerUpHandler
    {
        public void OnPointerUp(PointerEventData eventData)
        {
            events.OnNext(eventData);
        }
    }

    public class ObservablePointerClickTrigger : ObservablePointerTrigger, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            events.OnNext(eventData);
        }
    }

    public static class ObservableTriggerExtensions
    {
        static IObservable<PointerEventData> trigger<T>(Component c) where T : ObservablePointerTrigger, new()
        {
            T t = c.GetComponent<T>();
            if (t == null)
            {
                t = c.gameObject.AddComponent<T>();
            }
            return t.events;
        }

        public static IObservable<PointerEventData> OnPointerDownAsObservable(this Component c)
        {
            return trigger<ObservablePointerDownTrigger>(c);
        }

        public static IObservable<PointerEventData> OnPointerUpAsObservable(this Component c)
        {
            return trigger<ObservablePointerUpTrigger>(c);
        }

        public static IObservable<PointerEventData> OnPointerClickAsObservable(this Component c)
        {
            return trigger<ObservablePointerClickTrigger>(c);
        }
    }
}
