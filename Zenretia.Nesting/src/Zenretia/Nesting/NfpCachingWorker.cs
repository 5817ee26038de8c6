using System.Collections.Concurrent;
using Clipper2Lib;

namespace Zenretia.Nesting;

/// <summary>
/// Background worker that computes NFPs and writes to NestCache.
/// Polls a queue for work and waits briefly while idle.
/// </summary>
public partial class NfpCachingWorker : IDisposable
{
    private readonly NestCache Cache;
    private readonly ConcurrentQueue<ShapeKeyBatch> Queue = new();
    private readonly object Lock = new();
    private CancellationTokenSource Cancel;
    private Task? Loop;
    private bool Alive;
    private bool Disposed;

    /// <summary>Fires when the cache has been updated</summary>
    public event EventHandler? CacheUpdated;

    /// <summary>
    /// Create worker
    /// </summary>
    /// <param name="cache">Nesting cache</param>
    public NfpCachingWorker(NestCache cache)
    {
        if (cache == null)
            throw new ArgumentNullException(nameof(cache));

        Cache = cache;
    }

    public void Dispose()
    {
        if (Disposed)
            return;

        Stop();
        Disposed = true;
    }

    /// <summary>Start background processing</summary>
    public void Start()
    {
        lock (Lock)
        {
            if (Alive)
                return;

            Cancel = new CancellationTokenSource();
            Loop = Task.Run(() => RunLoop(Cancel.Token));
            Alive = true;
        }
    }

    /// <summary>Stop background processing and wait for the loop to end</summary>
    public void Stop()
    {
        Task? loop;
        lock (Lock)
        {
            if (!Alive)
                return;

            Cancel.Cancel();
            loop = Loop;
            Alive = false;
        }

        loop?.Wait();
    }

    /// <summary>Queue a group of shapes — pairwise NFPs will be computed between all</summary>
    /// <param name="shapeKeys">ShapeKeys to compute NFPs for</param>
    public void EnqueueSizeGroup(IEnumerable<ShapeKey> shapeKeys)
    {
        if (!Alive)
            return;

        var keys = shapeKeys.ToArray();
        if (keys.Length < 2)
            return;

        var batch = new ShapeKeyBatch(keys);
        Queue.Enqueue(batch);
    }

    /// <summary>Whether the worker is running</summary>
    public bool IsRunning
    {
        get
        {
            lock (Lock)
                return Alive;
        }
    }

    /// <summary>Number of pending tasks</summary>
    public int PendingTaskCount => Queue.Count;

    private async Task RunLoop(CancellationToken cancel)
    {
        try
        {
            while (!cancel.IsCancellationRequested)
            {
                if (Queue.TryDequeue(out var batch))
                {
                    await ProcessBatch(batch, cancel);
                }
                else
                {
                    await Task.Delay(10, cancel);
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception)
        {
        }
    }

    private async Task ProcessBatch(ShapeKeyBatch batch, CancellationToken cancel)
    {
        try
        {
            int computed = 0;

            for (int i = 0; i < batch.Keys.Length; i++)
            for (int j = i + 1; j < batch.Keys.Length; j++)
            {
                cancel.ThrowIfCancellationRequested();

                var a = batch.Keys[i];
                var b = batch.Keys[j];

                var nfpKey = new NfpKey(a, b);
                if (Cache.HasNfp(nfpKey))
                    continue;

                await Task.Run(() => Cache.GetNfp(a, b), cancel);

                computed++;
                NotifyUpdated();

                if (computed % 10 == 0)
                    await Task.Delay(8, cancel);
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception)
        {
        }
    }

    private void NotifyUpdated()
    {
        var handler = CacheUpdated;
        if (handler == null)
            return;

        handler(this, EventArgs.Empty);
    }

    /// <summary>Group of shapes to compute NFPs for</summary>
    internal class ShapeKeyBatch
    {
        private readonly ShapeKey[] _shapeKeys;

        public ShapeKey[] Keys => _shapeKeys;

        public ShapeKeyBatch(ShapeKey[] shapeKeys)
        {
            if (shapeKeys == null)
                throw new ArgumentNullException(nameof(shapeKeys));

            _shapeKeys = shapeKeys;
        }
    }
}
