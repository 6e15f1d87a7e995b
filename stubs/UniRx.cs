// Stand-in for UniRx, the reactive extensions for Unity (no registry serves it, and
// System.Reactive's names would clash): ReactiveProperty, Subscribe, Where, AddTo and
// Button.OnClickAsObservable.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx.Triggers;

namespace UniRx
{
	public struct Unit
	{
		public static readonly Unit Default = new Unit();
	}

	// Emits its current value to each new subscriber; Value notifies only on a change.
	public class ReactiveProperty<T> : IObservable<T>
	{
		private T value;
		private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

		public ReactiveProperty() { }
		public ReactiveProperty(T initialValue) { value = initialValue; }

		public T Value
		{
			get => value;
			set { if (!EqualityComparer<T>.Default.Equals(this.value, value)) SetValueAndForceNotify(value); }
		}

		public void SetValueAndForceNotify(T newValue)
		{
			value = newValue;
			foreach (var o in observers.ToArray()) o.OnNext(newValue);
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			observers.Add(observer);
			observer.OnNext(value);
			return new Subscription(() => observers.Remove(observer));
		}
	}

	internal class Subscription : IDisposable
	{
		private Action dispose;
		public Subscription(Action dispose) { this.dispose = dispose; }
		public void Dispose() { dispose?.Invoke(); dispose = null; }
	}

	internal class Observer<T> : IObserver<T>
	{
		private readonly Action<T> onNext;
		public Observer(Action<T> onNext) { this.onNext = onNext; }
		public void OnNext(T value) => onNext(value);
		public void OnError(Exception error) => throw error;
		public void OnCompleted() { }
	}

	internal class Source<T> : IObservable<T>
	{
		private readonly Func<IObserver<T>, IDisposable> subscribe;
		public Source(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
		public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
	}

	public static class Observable
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));

		/// <summary>
		/// Only values pass through: completion from the source is dropped and an error is thrown
		/// at the source, unlike UniRx, whose Where forwards both downstream.
		/// </summary>
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
			new Source<T>(o => source.Subscribe(v => { if (predicate(v)) o.OnNext(v); }));

		// Disposes the subscription when the component's object is destroyed.
		public static IDisposable AddTo(this IDisposable disposable, Component component)
		{
			var trigger = component.GetComponent<ObservableDestroyTrigger>() ?? component.gameObject.AddComponent<ObservableDestroyTrigger>();
			trigger.disposables.Add(disposable);
			return disposable;
		}

		public static IObservable<Unit> OnClickAsObservable(this Button button) => new Source<Unit>(o =>
		{
			UnityAction call = () => o.OnNext(Unit.Default);
			button.onClick.AddListener(call);
			return new Subscription(() => button.onClick.RemoveListener(call));
		});
	}
}

namespace UniRx.Triggers
{
	public class ObservableDestroyTrigger : MonoBehaviour
	{
		internal readonly List<IDisposable> disposables = new List<IDisposable>();

		private void OnDestroy()
		{
			foreach (var d in disposables) d.Dispose();
		}
	}
}
