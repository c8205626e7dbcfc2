using Android.Widget;

namespace EvriMex.Droid.Helpers
{
    public static class ImageViewExtensions
    {
        /// <summary>
        /// Called on the UI thread: downloads the image with ImageDownloader and shows it there. A
        /// failed download leaves the view as it is.
        /// </summary>
        public static async void LoadFromUrl(this ImageView image, string url)
        {
            var bitmap = await ImageDownloader.GetImageBitmapFromUrl(url);
            if (bitmap != null)
            {
                image.SetImageBitmap(bitmap);
            }
        }
    }
}
