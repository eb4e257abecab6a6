/*
 * Wraps a finished WWW: an error becomes a RequestException, otherwise the bytes are kept, so
 * Bytes is null on error.
 */
using UnityEngine;

public class ByteArrayResponse : Response
{
	byte[] bytes_;

	public ByteArrayResponse (WWW www)
	{
		if (www.error != null) {
			Error = new RequestException (www.error);
		} else {
			bytes_ = www.bytes;
		}
	}

	public byte[] Bytes {
		get {
			return bytes_;
		}
	}
}
