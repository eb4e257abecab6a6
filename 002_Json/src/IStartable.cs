using System;

/// <summary>
/// COMPLETED shares the value 0 with WAITING, so the two compare equal.
/// </summary>
public enum StartableState
{
    WAITING = 0,
    RUNNING = 1,
    FAILED = 2,
    COMPLETED = 0,
}

public interface IStartable
{
    StartableState State { get; }
    Exception Error { get; }
}
