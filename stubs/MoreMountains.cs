// Stands in for the outside part of MoreMountains.Tools: the event manager behind the listeners, and bare types that the scripts name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
	public interface MMEventListener<T>
	{
		void OnMMEvent(T eventType);
	}

	public static class MMEventManager
	{
		static readonly Dictionary<Type, List<object>> listeners = new Dictionary<Type, List<object>>();

		static List<object> For<T>() => listeners.TryGetValue(typeof(T), out var l) ? l : listeners[typeof(T)] = new List<object>();

		public static void AddListener<T>(MMEventListener<T> listener) where T : struct
		{
			if (!For<T>().Contains(listener)) For<T>().Add(listener);
		}

		public static void RemoveListener<T>(MMEventListener<T> listener) where T : struct => For<T>().Remove(listener);

		public static void TriggerEvent<T>(T newEvent) where T : struct
		{
			foreach (MMEventListener<T> listener in For<T>().ToArray()) listener.OnMMEvent(newEvent);
		}
	}

	public static class EventRegister
	{
		public static void MMEventStartListening<T>(this MMEventListener<T> caller) where T : struct => MMEventManager.AddListener(caller);
		public static void MMEventStopListening<T>(this MMEventListener<T> caller) where T : struct => MMEventManager.RemoveListener(caller);
	}

	/// <summary>
	/// These types have no members here, while the library's MMProgressBar draws a bar and its
	/// AIAction and AIDecision have methods to override.
	/// </summary>
	public class MMProgressBar : MonoBehaviour { }
	public class ReorderableArray<T> { }
	public class AIAction : MonoBehaviour { }
	public class AIDecision : MonoBehaviour { }
	public enum BackgroundAttributeColor { Yellow }
}
