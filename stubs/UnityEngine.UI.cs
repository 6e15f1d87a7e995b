// Stand-in for the Unity engine's UI, event and input-event modules (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems): the members that the game's scripts call. The host
// clicks a button through its onClick and drags through an EventTrigger's OnBeginDrag, OnDrag and
// OnEndDrag.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		public EventSystem() { current = this; }
		// The host presses the screen, never a UI element.
		public bool IsPointerOverGameObject(int pointerId = -1) => false;
	}

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 delta;
	}

	/// <summary>
	/// Only the three drag kinds exist here, numbered from 0. Unity's EventTriggerType also has
	/// pointer, scroll, select and submit kinds, and it gives these three other numbers.
	/// </summary>
	public enum EventTriggerType { BeginDrag, Drag, EndDrag }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		public void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
		public void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
		public void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);

		private void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var entry in triggers)
				if (entry.eventID == id) entry.callback.Invoke(eventData);
		}
	}
}
