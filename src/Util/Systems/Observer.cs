/*
 * Holds callbacks for a publish-subscribe pattern, with zero to four argument types. Each Observer
 * keeps a single callback, so Listen replaces any earlier one. Each MultipObserver keeps a
 * delegate chain that Add and Remove change. Notify calls whatever is held with its arguments and
 * does nothing when nothing is held. Clear drops everything, and after that IsEmpty returns true.
 */
using System;

namespace Util.Systems
{
	public class Observer
	{
		 /// <summary>
		 /// One callback only. It is null until Listen is called, and null again after Clear.
		 /// </summary>
		 private Action _Action = null;
		 public Observer()
		{
			
		}
		public void Listen(Action callback)
		{
			// This overwrites rather than adds: a second Listen call discards the first callback,
			// and passing null empties the observer.
			_Action = callback;
		}
		public void Notify()
		{
			// With no listener, Notify does nothing and raises no error.
			if(_Action != null)
			{
				_Action();
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			_Action = null;
		}
	}
    
	public class Observer<T1>
	{
		 /// <summary>
		 /// Same single-slot rule as the non-generic Observer, with one argument passed through
		 /// Notify.
		 /// </summary>
		 private Action<T1> _Action = null;
		 public Observer()
		{
			
		}
		public void Listen(Action<T1> callback)
		{
			_Action = callback;
		}
		public void Notify(T1 t1)
		{
			if(_Action != null)
			{
				_Action(t1);
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			_Action = null;
		}
	}
    
	public class Observer<T1,T2>
	{
		 private Action<T1,T2> _Action = null;
		 public Observer()
		{
			
		}
		public void Listen(Action<T1,T2> callback)
		{
			_Action = callback;
		}
		public void Notify(T1 t1,T2 t2)
		{
			if(_Action != null)
			{
				_Action(t1,t2);
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			_Action = null;
		}
	}
    
	public class Observer<T1,T2,T3>
	{
		 private Action<T1,T2,T3> _Action = null;
		 public Observer()
		{
			
		}
		public void Listen(Action<T1,T2,T3> callback)
		{
			_Action = callback;
		}
		public void Notify(T1 t1,T2 t2,T3 t3)
		{
			if(_Action != null)
			{
				_Action(t1,t2,t3);
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			_Action = null;
		}
	}
    
	public class Observer<T1,T2,T3,T4>
	{
		 private Action<T1,T2,T3,T4> _Action = null;
		 public Observer()
		{
			
		}
		public void Listen(Action<T1,T2,T3,T4> callback)
		{
			_Action = callback;
		}
		public void Notify(T1 t1,T2 t2,T3 t3,T4 t4)
		{
			if(_Action != null)
			{
				_Action(t1,t2,t3,t4);
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			_Action = null;
		}
	}
    
    
	public class MultipObserver
	{
		 /// <summary>
		 /// Declared as a private event, so only this class can invoke or reset it. Callers change
		 /// it through Add and Remove.
		 /// </summary>
		 private event Action _Action = null;
		 public MultipObserver()
		{
			
		}
		public void Add(Action callback)
		{
			// Adding the same callback twice puts it on the chain twice, so Notify then calls it
			// twice.
			_Action += callback;
		}
		public void Remove(Action callback)
		{
			// Removes the last added occurrence of an equal delegate. Removing one that was never
			// added changes nothing. Once the last one is removed the field becomes null, and
			// IsEmpty returns true.
			_Action -= callback;
		}
		public void Notify()
		{
			// Callbacks run in the order they were added. An exception in one stops the ones after
			// it from running.
			if(_Action != null)
			{
				_Action();
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			// Drops every callback at once, unlike Remove, which takes out one at a time.
			_Action = null;
		}
	}
    
	public class MultipObserver<T1>
	{
		 /// <summary>
		 /// Same chain rules as the non-generic MultipObserver, with each argument passed through
		 /// to every callback.
		 /// </summary>
		 private event Action<T1> _Action = null;
		 public MultipObserver()
		{
			
		}
		public void Add(Action<T1> callback)
		{
			_Action += callback;
		}
		public void Remove(Action<T1> callback)
		{
			_Action -= callback;
		}
		public void Notify(T1 t1)
		{
			if(_Action != null)
			{
				_Action(t1);
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			_Action = null;
		}
	}
    
	public class MultipObserver<T1,T2>
	{
		 private event Action<T1,T2> _Action = null;
		 public MultipObserver()
		{
			
		}
		public void Add(Action<T1,T2> callback)
		{
			_Action += callback;
		}
		public void Remove(Action<T1,T2> callback)
		{
			_Action -= callback;
		}
		public void Notify(T1 t1,T2 t2)
		{
			if(_Action != null)
			{
				_Action(t1,t2);
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			_Action = null;
		}
	}
    
	public class MultipObserver<T1,T2,T3>
	{
		 private event Action<T1,T2,T3> _Action = null;
		 public MultipObserver()
		{
			
		}
		public void Add(Action<T1,T2,T3> callback)
		{
			_Action += callback;
		}
		public void Remove(Action<T1,T2,T3> callback)
		{
			_Action -= callback;
		}
		public void Notify(T1 t1,T2 t2,T3 t3)
		{
			if(_Action != null)
			{
				_Action(t1,t2,t3);
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			_Action = null;
		}
	}
    
	public class MultipObserver<T1,T2,T3,T4>
	{
		 private event Action<T1,T2,T3,T4> _Action = null;
		 public MultipObserver()
		{
			
		}
		public void Add(Action<T1,T2,T3,T4> callback)
		{
			_Action += callback;
		}
		public void Remove(Action<T1,T2,T3,T4> callback)
		{
			_Action -= callback;
		}
		public void Notify(T1 t1,T2 t2,T3 t3,T4 t4)
		{
			if(_Action != null)
			{
				_Action(t1,t2,t3,t4);
			}
		}

		public bool IsEmpty()
		{
			return _Action == null;
		}

		public void Clear()
		{
			_Action = null;
		}
	}
}
