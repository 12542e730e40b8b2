// Headless stand-in for the phone platform: the UI thread (one main loop with its SynchronizationContext)
// and the MAUI dispatcher and timers that post to it.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace HeadlessHost;

/// <summary>One thread running queued work in order, as a phone's main thread does.</summary>
public sealed class UiThread : SynchronizationContext
{
    readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new();
    int _pending;

    public UiThread()
    {
        Thread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
        Thread.Start();
    }

    public Thread Thread { get; }

    public bool IsCurrent => System.Threading.Thread.CurrentThread == Thread;

    /// <summary>True when no work is queued or running.</summary>
    public bool IsIdle => Volatile.Read(ref _pending) == 0;

    /// <summary>Called with what the app's code throws on the UI thread (an app would crash; the host prints it).</summary>
    public Action<Exception> Crashed { get; set; } = e => Console.Error.WriteLine("!! unhandled exception: " + e);

    void Loop()
    {
        SetSynchronizationContext(this);
        foreach (var (callback, state) in _queue.GetConsumingEnumerable())
        {
            try { callback(state); }
            catch (Exception e) { Crashed(e); }
            finally { Interlocked.Decrement(ref _pending); }
        }
    }

    public override void Post(SendOrPostCallback d, object state)
    {
        Interlocked.Increment(ref _pending);
        _queue.Add((d, state));
    }

    public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

    public override SynchronizationContext CreateCopy() => this;

    /// <summary>Runs the function on the UI thread and waits for its result.</summary>
    public T Invoke<T>(Func<T> func)
    {
        if (IsCurrent)
            return func();
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Post(_ =>
        {
            try { done.SetResult(func()); }
            catch (Exception e) { done.SetException(e); }
        }, null);
        return done.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action action) => Invoke(() => { action(); return true; });

    /// <summary>Runs the async function on the UI thread and returns its task (awaitable from any thread).</summary>
    public Task<T> InvokeAsync<T>(Func<Task<T>> func)
    {
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Post(async _ =>
        {
            try { done.SetResult(await func()); }
            catch (Exception e) { done.SetException(e); }
        }, null);
        return done.Task;
    }
}

/// <summary>The MAUI dispatcher of the UI thread (the same one for every thread, as there is one window).</summary>
sealed class HeadlessDispatcher : IDispatcher, IDispatcherProvider
{
    readonly UiThread _ui;

    public HeadlessDispatcher(UiThread ui) => _ui = ui;

    public bool IsDispatchRequired => !_ui.IsCurrent;

    public bool Dispatch(Action action)
    {
        _ui.Post(_ => action(), null);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new HeadlessTimer(this);

    public IDispatcher GetForCurrentThread() => this;

    sealed class HeadlessTimer : IDispatcherTimer
    {
        readonly HeadlessDispatcher _dispatcher;
        Timer _timer;

        public HeadlessTimer(HeadlessDispatcher dispatcher) => _dispatcher = dispatcher;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler Tick;

        public void Start()
        {
            if (IsRunning)
                return;
            IsRunning = true;
            var period = Interval > TimeSpan.Zero ? Interval : TimeSpan.FromMilliseconds(1);
            _timer = new Timer(_ => _dispatcher.Dispatch(OnTick), null, period, IsRepeating ? period : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            IsRunning = false;
            _timer?.Dispose();
            _timer = null;
        }

        void OnTick()
        {
            if (!IsRunning)
                return;
            if (!IsRepeating)
                Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
