using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a coroutine, nested enumerators included, for StartCoroutine: an exception thrown inside
/// ends it and goes to the failure callback; running to the end calls the success callback.
/// </summary>
public class TelvimexCoroutine : IEnumerator
{
	private Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
	private OnSuccess success_;
	private OnFailure failure_;
	private object current_;
	private bool done_;

	public TelvimexCoroutine(IEnumerator routine, OnSuccess success, OnFailure failure)
	{
		stack_.Push(routine);
		success_ = success;
		failure_ = failure;
	}

	public object Current { get { return current_; } }

	public bool MoveNext()
	{
		while (!done_ && stack_.Count > 0)
		{
			IEnumerator top = stack_.Peek();
			bool more;
			try
			{
				more = top.MoveNext();
			}
			catch (Exception ex)
			{
				done_ = true;
				if (failure_ != null) failure_(ex);
				return false;
			}
			if (!more)
				stack_.Pop();
			else if (top.Current is IEnumerator)
				stack_.Push((IEnumerator)top.Current);
			else
			{
				current_ = top.Current;
				return true;
			}
		}
		if (!done_)
		{
			done_ = true;
			if (success_ != null) success_();
		}
		return false;
	}

	public void Reset()
	{
		throw new NotSupportedException();
	}
}
