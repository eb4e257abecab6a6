using System;

/// <summary>
/// Each state has its own value, so no two states compare equal.
/// </summary>
public enum StartableState
{
    WAITING = 0,
    RUNNING = 1,
    FAILED = 2,
    COMPLETED = 3,
}

public interface IStartable
{
    StartableState State { get; }
    Exception Error { get; }
}
