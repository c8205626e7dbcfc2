// Stands in for the phone's launcher and screen, over the Android stand-in: it makes the data
// folder the app's personal folder, creates the [Application] class, starts the
// [Activity(MainLauncher = true)] activity, runs the user's commands on the UI thread and prints
// the screen as text once the app is idle. The tests drive the same calls.
using System;
using System.Collections.Generic;
using DiagnosticListener = System.Diagnostics.DiagnosticListener;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.Net;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Device
{
    public sealed class Host : IDisposable
    {
        private static int _requests;
        private readonly Looper _looper;

        static Host()
        {
            // System.Net.Http reports the start and stop of each request, WebClient's too, so that
            // the app counts as busy while a load or an image download is in flight.
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                        {
                            Interlocked.Increment(ref _requests);
                        }
                        else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                        {
                            Interlocked.Decrement(ref _requests);
                        }
                    }));
                }
            }));
        }

        public Host(string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            // .NET reads the personal folder (SpecialFolder.Personal) from this variable.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.GetFullPath(dataFolder));
            ConnectivityManager.NetworkOn = true;
            ActivityThread.Stack.Clear();
            lock (ActivityThread.Events)
            {
                ActivityThread.Events.Clear();
            }
            _looper = Looper.Main = new Looper();
            _looper.Crashed = e => ActivityThread.Report("crash " + e);
            _looper.Invoke(() =>
            {
                ActivityThread.Boot(Assembly.Load("EvriMex.Droid"));
                return 0;
            });
        }

        /// <summary>
        /// Runs one command (tap ID, type ID TEXT, select ID N, item ID N, scroll ID, pull ID,
        /// rate ID N, marker N, line N, back, network on|off), then returns the screen once idle.
        /// </summary>
        public string Run(string command)
        {
            lock (ActivityThread.Events)
            {
                ActivityThread.Events.Clear();
            }
            var words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var error = _looper.Invoke(() =>
            {
                try
                {
                    Do(words);
                    return null;
                }
                catch (Exception e)
                {
                    return "error: " + e.Message;
                }
            });
            return error ?? Screen();
        }

        private void Do(string[] words)
        {
            int Number(int at) => int.Parse(words[at]);
            switch (words[0])
            {
                case "tap":
                    // The touch goes to the nearest of the view and its parents that handles a click.
                    var target = Find<View>(words[1]);
                    Visible(Root()).Where(v => Visible(v).Contains(target)).Reverse().FirstOrDefault(v => v.PerformClick());
                    break;
                case "type":
                    var edit = Find<EditText>(words[1]);
                    edit.Text = words.Length > 2 ? words[2] : "";
                    ((Activity)edit.Context).CurrentFocus = edit;
                    break;
                case "select":
                    Find<Spinner>(words[1]).SetSelection(Number(2));
                    break;
                case "item":
                    var list = Find<ViewGroup>(words[1]);
                    if (list is RecyclerView)
                    {
                        list.GetChildAt(Number(2)).PerformClick();
                    }
                    else
                    {
                        ((AdapterView)list).PerformItemClick(Number(2));
                    }
                    break;
                case "scroll":
                    Find<ListView>(words[1]).ScrollToEnd();
                    break;
                case "pull":
                    Find<SwipeRefreshLayout>(words[1]).Pull();
                    break;
                case "rate":
                    Find<RatingBar>(words[1]).Rating = Number(2);
                    break;
                case "marker":
                    Find<MapView>(null).Map.TapMarker(Number(1));
                    break;
                case "line":
                    Find<MapView>(null).Map.TapLine(Number(1));
                    break;
                case "back":
                    var top = ActivityThread.Top;
                    if (top.Dialogs.Count > 0)
                    {
                        top.Dialogs.Last().Dismiss();
                    }
                    else
                    {
                        top.Finish();
                    }
                    break;
                case "network":
                    ConnectivityManager.NetworkOn = words[1] == "on";
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }

        /// <summary>The visible view with that id name (or of that type), in the top dialog if one is open.</summary>
        private static T Find<T>(string idName) where T : View
        {
            return Visible(Root()).OfType<T>().FirstOrDefault(v => idName == null || Resources.Current.IdName(v.Id) == idName)
                ?? throw new ArgumentException("no visible " + (idName ?? typeof(T).Name));
        }

        private static View Root()
        {
            var top = ActivityThread.Top;
            return top.Dialogs.Count > 0 ? top.Dialogs.Last().Content : top.Content;
        }

        private static IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return Enumerable.Empty<View>();
            }
            return new[] { view }.Concat(Children(view).SelectMany(Visible));
        }

        private static IEnumerable<View> Children(View view)
        {
            var group = view as ViewGroup;
            if (group == null)
            {
                return Enumerable.Empty<View>();
            }
            if (group is ViewPager pager)
            {
                return new[] { group.GetChildAt(pager.CurrentItem) };
            }
            var count = group is DrawerLayout drawer && !drawer.Open ? Math.Min(1, group.ChildCount) : group.ChildCount;
            return Enumerable.Range(0, count).Select(group.GetChildAt);
        }

        /// <summary>
        /// Waits until the app is idle (nothing queued, no request in flight and the screen
        /// unchanged), then draws it.
        /// </summary>
        public string Screen()
        {
            var clock = Stopwatch.StartNew();
            string last = null;
            var stableSince = 0L;
            while (clock.ElapsedMilliseconds < 20000)
            {
                Thread.Sleep(25);
                if (!_looper.IsIdle || Volatile.Read(ref _requests) > 0)
                {
                    stableSince = clock.ElapsedMilliseconds;
                    continue;
                }
                var screen = _looper.Invoke(Draw);
                if (screen != last)
                {
                    last = screen;
                    stableSince = clock.ElapsedMilliseconds;
                }
                else if (clock.ElapsedMilliseconds - stableSince >= 400)
                {
                    break;
                }
            }
            return last;
        }

        /// <summary>
        /// Polls the screen until it satisfies the condition with nothing queued after the draw (a
        /// list's rows come on the pass after its adapter), or the time is up; returns the last one.
        /// </summary>
        public string WaitFor(Func<string, bool> condition, int seconds = 20)
        {
            var clock = Stopwatch.StartNew();
            string screen;
            while (!(condition(screen = _looper.Invoke(Draw)) && _looper.IsIdle) && clock.Elapsed.TotalSeconds < seconds)
            {
                Thread.Sleep(50);
            }
            return screen;
        }

        private static string Draw()
        {
            var text = new StringBuilder();
            var top = ActivityThread.Top;
            if (top == null)
            {
                text.AppendLine("(no activity)");
            }
            else
            {
                text.AppendLine("== " + top.GetType().Name);
                Draw(top.Content, 1, text);
                foreach (var dialog in top.Dialogs)
                {
                    text.AppendLine("== dialog");
                    Draw(dialog.Content, 1, text);
                }
            }
            lock (ActivityThread.Events)
            {
                ActivityThread.Events.ForEach(e => text.AppendLine(e));
            }
            return text.ToString();
        }

        private static void Draw(View view, int depth, StringBuilder text)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }
            var line = new StringBuilder(view.GetType().Name);
            var id = Resources.Current.IdName(view.Id);
            if (id != null)
            {
                line.Append(" #").Append(id);
            }
            var details = Details(view);
            line.Append(details);
            var flat = view is ViewGroup && id == null && details.Length == 0 && !(view is ListView);
            if (!flat)
            {
                text.Append(' ', depth * 2).AppendLine(line.ToString());
            }
            var children = Children(view).ToList();
            for (var i = 0; i < children.Count; i++)
            {
                if (view is ListView list)
                {
                    text.Append(' ', depth * 2 + 2).AppendLine("[" + (list.FirstVisiblePosition + i) + "]");
                }
                Draw(children[i], flat ? depth : depth + (view is ListView ? 2 : 1), text);
            }
            if (view is MapView map)
            {
                var markers = map.Map.Markers;
                for (var i = 0; i < markers.Count; i++)
                {
                    text.Append(' ', depth * 2 + 2).AppendLine($"marker {i} \"{markers[i].Title}\" ({markers[i].Position.Latitude}, {markers[i].Position.Longitude})");
                }
                var lines = map.Map.Polylines;
                for (var i = 0; i < lines.Count; i++)
                {
                    text.Append(' ', depth * 2 + 2).AppendLine($"line {i} ({lines[i].Points.Count} points)");
                }
            }
        }

        private static string Details(View view)
        {
            switch (view)
            {
                case TextView textView:
                    return textView.Text.Length == 0 && textView.Hint != null ? $" hint \"{textView.Hint}\"" : $" \"{textView.Text}\"";
                case ImageView image:
                    return image.Drawable?.Name != null ? $" <{image.Drawable.Name}>" : "";
                case Spinner spinner:
                    var choices = spinner.Open
                        ? " open: " + string.Join(" | ", Enumerable.Range(0, spinner.Adapter?.Count ?? 0).Select(i => spinner.Adapter.GetItem(i)))
                        : "";
                    return $" \"{spinner.SelectedItem}\" ({spinner.SelectedItemPosition})" + choices;
                case RatingBar rating:
                    return " rating " + rating.Rating;
                case SwipeRefreshLayout refresher:
                    return refresher.Refreshing ? " refreshing" : "";
                case DrawerLayout drawer:
                    return (drawer.LockMode == DrawerLayout.LockModeUnlocked ? " unlocked" : " locked") + (drawer.Open ? " open" : "");
                case ViewPager pager:
                    return " page " + pager.CurrentItem;
                case ListView list:
                    return $" rows of {list.Adapter?.Count ?? 0}";
                case MapView:
                    return " map";
                default:
                    return "";
            }
        }

        public void Dispose()
        {
            _looper.Quit();
            Looper.Main = null;
        }

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> _next;

            public Observer(Action<T> next)
            {
                _next = next;
            }

            public void OnNext(T value)
            {
                _next(value);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
