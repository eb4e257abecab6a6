/*
 * Base for server replies; Error holds a failed request's exception.
 */
using System;

public abstract class Response
{
	protected Exception error_;

	protected Response ()
	{
	}

	public Exception Error {
		get {
			return error_;
		}
		set {
			error_ = value;
		}
	}
}
