// Stand-in for the Unity engine: MonoBehaviour with coroutines and invokes, run by EngineLoop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = EngineLoop.CallByName(this, methodName, value);
			return EngineLoop.StartCoroutine(this, (IEnumerator)r, methodName);
		}
		public void StopCoroutine(string methodName) { EngineLoop.coroutines.RemoveAll(c => c.owner == this && c.method == methodName); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.coroutines.RemoveAll(c => c.owner == this && c.stack.Contains(routine)); }
		public void StopAllCoroutines() { EngineLoop.coroutines.RemoveAll(c => c.owner == this); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking() { return EngineLoop.invokes.Exists(i => i.owner == this); }
		public bool IsInvoking(string methodName) { return EngineLoop.invokes.Exists(i => i.owner == this && i.method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// A running coroutine: a stack of iterators (nested ones on top) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal bool done;

		bool Ready()
		{
			switch (wait)
			{
				case WaitForSeconds _: return Time.time >= until;
				// A WWW counts as ready at once, because this stub's WWW finishes its request
				// inside its constructor, whereas Unity's WWW downloads in the background and a
				// coroutine waiting on it can span frames.
				case WWW w: return w.isDone;
				case Coroutine c: return c.done;
				case AsyncOperation a: return a.isDone;
				default: return true;
			}
		}

		// Runs the coroutine until its next yield that is not ready yet; false when it has finished.
		internal bool Advance()
		{
			while (stack.Count > 0)
			{
				if (!Ready()) return true;
				wait = null;
				IEnumerator e = stack.Peek();
				if (!e.MoveNext()) { stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				wait = y;
				if (y is WaitForSeconds s) until = Time.time + s.seconds;
				return true;
			}
			done = true;
			return false;
		}
	}
}
