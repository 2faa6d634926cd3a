// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): listeners added in code; a copy made by Instantiate keeps them, pointed at the copy where they target its own objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable] public abstract class UnityEventBase
	{
		protected List<Delegate> _listeners;

		protected List<Delegate> listeners
		{
			get { return _listeners ?? (_listeners = new List<Delegate>()); }
		}

		protected void Add(Delegate d)
		{
			listeners.Add(d);
		}

		protected void Remove(Delegate d)
		{
			// Only the first matching delegate is removed. Unity's RemoveListener drops every copy
			// of that listener.
			listeners.Remove(d);
		}

		protected Delegate[] Snapshot()
		{
			return listeners.ToArray();
		}
	}

	[Serializable] public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (Delegate d in Snapshot()) ((UnityAction)d)();
		}
	}

	[Serializable] public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
		}
	}

	[Serializable] public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1);
		}
	}
}
