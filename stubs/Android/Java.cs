// Stand-in for Android (Mono.Android, the support libraries v4/v7 and Google Maps) on a machine
// with no phone: only the types and members that the app calls, doing their work in-process.
// Views are plain objects, one "main" thread runs the UI queue, and stubs/Device drives it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Java.Lang
{
    public class Object
    {
        internal object Value;

        public override string ToString()
        {
            return Value != null ? Value.ToString() : base.ToString();
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public static readonly Locale English = new Locale("en");

        public Locale(string language)
        {
            Language = language;
        }

        public string Language { get; }
    }
}

namespace Android
{
    /// <summary>The framework's own resource ids that the app names.</summary>
    public static class Resource
    {
        public static class Color
        {
            public const int Transparent = 0x0106000d;
        }

        public static class Style
        {
            public const int Theme = 0x01030005;
            public const int ThemeNoTitleBarFullscreen = 0x0103000a;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Empty here; in Xamarin.Android this has the app's generated Resource class update its
        /// ids.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void PutString(string key, string value)
        {
            _values[key] = value;
        }

        public void PutInt(string key, int value)
        {
            _values[key] = value;
        }

        public string GetString(string key)
        {
            return _values.TryGetValue(key, out var value) ? value as string : null;
        }

        public int GetInt(string key)
        {
            return _values.TryGetValue(key, out var value) && value is int number ? number : 0;
        }
    }

    public interface IBinder
    {
    }

    /// <summary>
    /// The UI thread: one thread that runs posted work in order. It is also the thread's
    /// SynchronizationContext, so an await begun on it comes back to it.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        internal static Looper Main;
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private volatile bool _busy;
        internal Action<Exception> Crashed;

        internal Looper()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        internal bool IsIdle
        {
            get { return _queue.Count == 0 && !_busy; }
        }

        internal bool IsCurrent
        {
            get { return Thread.CurrentThread == _thread; }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                _busy = true;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // An exception from posted work goes to Crashed and the loop keeps running; on
                    // Android, an uncaught exception on the main thread ends the app.
                    Crashed?.Invoke(e);
                }
                _busy = false;
            }
        }

        internal static void Enqueue(Action action)
        {
            var looper = Main;
            // Work posted when there is no Main looper, or after Quit, is dropped without notice;
            // Android's Handler.post returns false once its looper has quit.
            if (looper != null && !looper._queue.IsAddingCompleted)
            {
                try
                {
                    looper._queue.Add(action);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        internal static void RunOnMain(Action action)
        {
            if (Main != null && Main.IsCurrent)
            {
                action();
            }
            else
            {
                Enqueue(action);
            }
        }

        /// <summary>Runs the work on the UI thread and waits for its result.</summary>
        internal T Invoke<T>(Func<T> work)
        {
            if (IsCurrent)
            {
                return work();
            }
            var done = new TaskCompletionSource<T>();
            Enqueue(() =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        internal void Quit()
        {
            _queue.CompleteAdding();
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Enqueue(() => d(state));
        }
    }
}
