/*
 * Callback type that receives the Exception describing a failure.
 */
using System;

public delegate void OnFailure(Exception ex);
