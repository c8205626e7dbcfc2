// Stand-in for Android's fonts, colours, bitmaps, drawables, display metrics and network state: values kept, nothing drawn.
using System;
using System.Threading.Tasks;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Transparent
        {
            get { return new Color(0); }
        }

        /// <summary>
        /// Only hex is read, with or without the '#'; Android's parseColor also accepts colour
        /// names such as "red" and requires the '#'.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            var value = Convert.ToUInt32(hex, 16);
            return new Color((int)(hex.Length == 6 ? value | 0xff000000 : value));
        }

        public static implicit operator int(Color color)
        {
            return color._argb;
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class Typeface : Java.Lang.Object
    {
        /// <summary>The font file must exist among the assets.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            mgr.Path(path);
            return new Typeface();
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        public int Width { get; internal set; }

        public int Height { get; internal set; }
    }

    public static class BitmapFactory
    {
        /// <summary>Decodes a PNG's size from its header; anything else gives null.</summary>
        public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length)
        {
            var png = length >= 24 && data[offset + 1] == 'P' && data[offset + 2] == 'N' && data[offset + 3] == 'G';
            return Task.FromResult(png ? new Bitmap { Width = BigEndian(data, offset + 16), Height = BigEndian(data, offset + 20) } : null);
        }

        private static int BigEndian(byte[] data, int at)
        {
            return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
        }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static readonly Mode SrcAtop = new Mode();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>The resource name, or the bitmap's size, for the device's screen.</summary>
        internal string Name;

        /// <summary>
        /// Empty, so the filter has no effect; Android applies it to whatever the drawable draws.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
        }
    }

    public class LayerDrawable : Drawable
    {
        private readonly Drawable[] _layers = { new Drawable(), new Drawable(), new Drawable() };

        public Drawable GetDrawable(int index)
        {
            return _layers[index];
        }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Dip = 1
    }

    /// <summary>
    /// Always a 1080 by 1920 screen at density 2; Android takes these values from the device.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; } = 2;

        public int WidthPixels { get; } = 1080;

        public int HeightPixels { get; } = 1920;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            return unit == ComplexUnitType.Dip ? value * metrics.Density : value;
        }
    }

    public static class Log
    {
        /// <summary>
        /// Writes nothing and returns 0; Android's Log.d writes to logcat and returns the number of
        /// bytes written.
        /// </summary>
        public static int Debug(string tag, string msg)
        {
            return 0;
        }
    }
}

namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }

    public class Uri : Java.Lang.Object
    {
        private string _text;

        public static Uri Parse(string uriString)
        {
            return new Uri { _text = uriString };
        }

        public override string ToString()
        {
            return _text;
        }
    }

    /// <summary>
    /// Always a connected Wi-Fi network; Android reports the network's real state and type.
    /// </summary>
    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public bool IsConnectedOrConnecting
        {
            get { return true; }
        }

        public ConnectivityType Type
        {
            get { return ConnectivityType.Wifi; }
        }
    }

    /// <summary>Reports the device's network: one Wi-Fi connection, unless the device is told it is off.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        internal static bool NetworkOn = true;

        public NetworkInfo ActiveNetworkInfo
        {
            get { return NetworkOn ? new NetworkInfo() : null; }
        }

        public NetworkInfo[] GetAllNetworkInfo()
        {
            return NetworkOn ? new[] { new NetworkInfo() } : new NetworkInfo[0];
        }
    }
}
