using System;
using Android.App;
using Android.Graphics;
using Android.Widget;

namespace EvriMex.Droid.Helpers
{
    public static class ImageViewExtensions
    {
        /// <summary>
        /// Downloads the image at url with ImageDownloader and shows it on the UI thread. A failed
        /// download leaves the view as it is. stillWanted, when given, is asked on the UI thread
        /// whether a recycled row still shows the item that the image belongs to.
        /// </summary>
        public static async void LoadFromUrl(this ImageView image, string url, Activity activity, Func<bool> stillWanted = null)
        {
            Bitmap bitmap;
            try
            {
                bitmap = await ImageDownloader.GetImageBitmapFromUrl(url);
            }
            catch (Exception)
            {
                return;
            }
            activity.RunOnUiThread(() =>
            {
                if (bitmap != null && (stillWanted == null || stillWanted()))
                {
                    image.SetImageBitmap(bitmap);
                }
            });
        }
    }
}
