/*
 * Shares one process-wide semaphore that admits a single holder at a time, plus a one-minute wait
 * timeout for callers.
 */
using System;
using System.Threading;

public class UtilLockSignalR
{
    public static readonly TimeSpan LockGeralTimeout = System.TimeSpan.FromMinutes(1);
    public static readonly SemaphoreSlim LockGeral = new SemaphoreSlim(1);

    public UtilLockSignalR()
    {
    }
}
