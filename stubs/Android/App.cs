// Stand-in for Android's application, activities, dialogs and fragments (Android.App), run on the UI thread of Java.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public bool MainLauncher { get; set; }

        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : Android.Content.Context
    {
        public Application(IntPtr javaReference, Runtime.JniHandleOwnership transfer)
        {
        }

        public static Android.Content.Context Context { get; internal set; }

        public virtual void OnCreate()
        {
        }
    }

    public abstract class Service : Android.Content.Context
    {
    }

    /// <summary>Activities in their lifecycle, the back stack and what the device is shown.</summary>
    internal static class ActivityThread
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<string> Events = new List<string>();

        internal static Activity Top
        {
            get { return Stack.LastOrDefault(); }
        }

        /// <summary>Creates the [Application] class, then starts the main launcher activity.</summary>
        internal static void Boot(Assembly app)
        {
            Content.Res.Resources.Current = new Content.Res.Resources(app);
            var types = app.GetTypes();
            var application = (Application)Activator.CreateInstance(
                types.First(t => t.GetCustomAttribute<ApplicationAttribute>() != null),
                IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer);
            Application.Context = application;
            application.OnCreate();
            var main = types.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Start(new Intent(application, main));
        }

        internal static void Start(Intent intent)
        {
            if (intent.Action == Intent.ActionView)
            {
                Report("view " + intent.Data);
                return;
            }
            Looper.Enqueue(() =>
            {
                // Here the new activity is created and resumed before the one below is paused and
                // stopped. On Android, the one below is paused first and stopped last.
                var below = Top;
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                Stack.Add(activity);
                activity.OnCreate(null);
                Resume(activity);
                Stop(below);
            });
        }

        internal static void Finish(Activity activity)
        {
            Looper.Enqueue(() =>
            {
                if (!Stack.Remove(activity))
                {
                    return;
                }
                // The finished activity is stopped before the one below resumes, and no OnDestroy
                // follows. Android resumes the one below before stopping and destroying the
                // finished one.
                Stop(activity);
                Resume(Top);
            });
        }

        private static void Resume(Activity activity)
        {
            if (activity == null)
            {
                return;
            }
            activity.State = 1;
            activity.OnStart();
            activity.State = 2;
            activity.OnResume();
        }

        private static void Stop(Activity activity)
        {
            if (activity != null)
            {
                activity.State = 1;
                activity.OnPause();
                activity.State = 0;
                activity.OnStop();
            }
        }

        internal static void Report(string line)
        {
            lock (Events)
            {
                Events.Add(line);
            }
        }
    }

    public class Activity : Android.Content.Context
    {
        internal View Content;

        /// <summary>0 when created or stopped, 1 when started, 2 when resumed.</summary>
        internal int State;
        internal readonly List<Dialog> Dialogs = new List<Dialog>();

        public Intent Intent { get; set; }

        public LayoutInflater LayoutInflater
        {
            get { return new LayoutInflater(this); }
        }

        /// <summary>The EditText last typed into; the device's keyboard gives it focus.</summary>
        public View CurrentFocus { get; internal set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnStart()
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnStop()
        {
        }

        public void SetContentView(int layoutResId)
        {
            Content = LayoutInflater.Inflate(layoutResId, null);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Content?.FindViewById<T>(id);
        }

        public void RunOnUiThread(Action action)
        {
            Looper.RunOnMain(action);
        }

        public void Finish()
        {
            ActivityThread.Finish(this);
        }

        /// <summary>
        /// Plays no animation, unlike Android, which uses the given transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        /// <summary>
        /// Does nothing, whereas Android rebuilds the options menu.
        /// </summary>
        public void InvalidateOptionsMenu()
        {
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private readonly Activity _owner;
        internal Action Dismissed;

        public Dialog(Android.Content.Context context)
        {
            _owner = (Activity)context;
        }

        public Window Window { get; } = new Window();

        internal View Content { get; private set; }

        public void SetContentView(View view)
        {
            Content = view;
        }

        public void Show()
        {
            Looper.RunOnMain(() => _owner.Dialogs.Add(this));
        }

        public void Dismiss()
        {
            Looper.RunOnMain(() =>
            {
                if (_owner.Dialogs.Remove(this))
                {
                    Dismissed?.Invoke();
                }
            });
        }
    }

    /// <summary>A dialog's window: its settings are kept and draw nothing.</summary>
    public class Window : Java.Lang.Object
    {
        public bool RequestFeature(WindowFeatures featureId)
        {
            return true;
        }

        public void SetLayout(int width, int height)
        {
        }

        public void SetBackgroundDrawable(Graphics.Drawables.Drawable drawable)
        {
        }

        public void AddFlags(WindowManagerFlags flags)
        {
        }

        public void SetDimAmount(float amount)
        {
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }
    }
}
