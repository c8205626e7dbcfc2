// Stand-in for Android's context, intents, shared preferences, resources, assets and preference manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Xml.Linq;
using Android.App;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string ConnectivityService = "connectivity";

        public virtual Context ApplicationContext
        {
            get { return Application.Context; }
        }

        public virtual Res.Resources Resources
        {
            get { return Res.Resources.Current; }
        }

        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        public Java.Lang.Object GetSystemService(string name)
        {
            if (name == InputMethodService)
            {
                return new Views.InputMethods.InputMethodManager();
            }
            // Every other service name gives null here, whereas Android returns managers for its
            // known services.
            return name == ConnectivityService ? new Net.ConnectivityManager() : null;
        }

        public virtual void StartActivity(Intent intent)
        {
            ActivityThread.Start(intent);
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent(Context context, Type type)
        {
            Component = type;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        internal Type Component { get; }

        internal string Action { get; }

        internal Net.Uri Data { get; }

        public Intent PutExtra(string name, int value)
        {
            _extras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return _extras.TryGetValue(name, out var value) ? (int)value : defaultValue;
        }
    }

    public interface IDialogInterface
    {
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IDisposable
    {
        ISharedPreferencesEditor PutString(string key, string value);

        void Apply();

        bool Commit();
    }

    /// <summary>Preferences kept as JSON in the personal folder, written on Apply or Commit.</summary>
    internal sealed class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _values;
        private readonly Dictionary<string, string> _pending = new Dictionary<string, string>();

        internal SharedPreferences(string path)
        {
            _path = path;
            _values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        public string GetString(string key, string defValue)
        {
            lock (_values)
            {
                return _values.TryGetValue(key, out var value) ? value : defValue;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            // Every Edit returns this same object, so puts not yet committed are shared by all
            // editors. Android gives a fresh editor each time.
            return this;
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            _pending[key] = value;
            return this;
        }

        public void Apply()
        {
            // Writes to disk before returning, whereas Android's Apply updates memory at once and
            // writes to disk in the background.
            Commit();
        }

        public bool Commit()
        {
            lock (_values)
            {
                foreach (var pair in _pending)
                {
                    _values[pair.Key] = pair.Value;
                }
                _pending.Clear();
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                File.WriteAllText(_path, JsonSerializer.Serialize(_values));
            }
            return true;
        }

        public void Dispose()
        {
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// Starts as English here, whereas on a device it is the device's locale.
        /// </summary>
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.English;
    }

    public class AssetManager : Java.Lang.Object
    {
        /// <summary>An asset must exist as a file under Assets/ beside the app.</summary>
        internal string Path(string name)
        {
            var path = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", name);
            if (!File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(name);
            }
            return path;
        }
    }

    /// <summary>
    /// The app's resources: ids from its Resource class (found through ResourceDesignerAttribute),
    /// files from Resources/ beside the app, strings by the configuration's locale.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        internal static Resources Current;
        private readonly Dictionary<int, (string Type, string Name)> _names = new Dictionary<int, (string, string)>();
        private readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        private readonly Dictionary<string, Dictionary<string, string>> _strings = new Dictionary<string, Dictionary<string, string>>();
        private readonly string _root = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        internal Resources(Assembly app)
        {
            App = app;
            var designer = app.GetCustomAttribute<Runtime.ResourceDesignerAttribute>();
            foreach (var type in app.GetType(designer.FullName).GetNestedTypes())
            {
                foreach (var field in type.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetRawConstantValue();
                    var kind = type.Name.ToLowerInvariant();
                    _names[id] = (kind, field.Name);
                    _ids[kind + "/" + field.Name] = id;
                }
            }
        }

        internal Assembly App { get; }

        public Configuration Configuration { get; } = new Configuration();

        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();

        public void UpdateConfiguration(Configuration config, Util.DisplayMetrics metrics)
        {
            // Only the locale is copied and the metrics are ignored. Android applies the whole
            // configuration and the display metrics.
            Configuration.Locale = config.Locale;
        }

        public string GetString(int id)
        {
            var name = Name(id, "string");
            var local = Strings(Configuration.Locale.Language);
            return local.TryGetValue(name, out var text) || Strings("").TryGetValue(name, out text)
                ? text
                : throw new NotFoundException("String resource " + name);
        }

        internal string Name(int id, string kind)
        {
            if (!_names.TryGetValue(id, out var entry) || (kind != null && entry.Type != kind))
            {
                throw new NotFoundException($"Resource ID #0x{id:x}");
            }
            return entry.Name;
        }

        internal string IdName(int id)
        {
            return _names.TryGetValue(id, out var entry) ? entry.Name : null;
        }

        /// <summary>Resolves "@type/name" or "@+id/name" to its id.</summary>
        internal int Id(string reference)
        {
            var key = reference.TrimStart('@', '+');
            return _ids.TryGetValue(key, out var id) ? id : throw new NotFoundException(reference);
        }

        /// <summary>A layout's XML, or a drawable's or mipmap's file, found by id.</summary>
        internal string File(int id, string kind)
        {
            var name = Name(id, kind);
            kind ??= _names[id].Type;
            var file = Directory.Exists(_root)
                ? Directory.GetDirectories(_root, kind + "*").SelectMany(d => Directory.GetFiles(d, name + ".*")).FirstOrDefault()
                : null;
            return file ?? throw new NotFoundException($"{kind}/{name}");
        }

        /// <summary>Text of "@string/name", or the value itself when it is not a reference.</summary>
        internal string Text(string value)
        {
            return value != null && value.StartsWith("@string/") ? GetString(Id(value)) : value;
        }

        private Dictionary<string, string> Strings(string language)
        {
            lock (_strings)
            {
                if (!_strings.TryGetValue(language, out var table))
                {
                    // Only the language is used, so region folders such as values-es-rMX are never
                    // read. Android would prefer them for a matching region.
                    var path = System.IO.Path.Combine(_root, language == "" ? "values" : "values-" + language, "strings.xml");
                    table = !System.IO.File.Exists(path)
                        ? new Dictionary<string, string>()
                        : XDocument.Load(path).Root.Elements("string").ToDictionary(
                            e => (string)e.Attribute("name"),
                            e => e.Value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n"));
                    _strings[language] = table;
                }
                return table;
            }
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

namespace Java.IO
{
    public class FileNotFoundException : Exception
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        private static readonly Dictionary<string, Content.SharedPreferences> _files = new Dictionary<string, Content.SharedPreferences>();

        /// <summary>One preferences file in the personal folder (the device's data folder).</summary>
        public static Content.ISharedPreferences GetDefaultSharedPreferences(Content.Context context)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "shared_prefs", "preferences.json");
            lock (_files)
            {
                if (!_files.TryGetValue(path, out var preferences))
                {
                    _files[path] = preferences = new Content.SharedPreferences(path);
                }
                return preferences;
            }
        }
    }
}
