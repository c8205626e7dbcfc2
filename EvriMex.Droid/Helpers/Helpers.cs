/*
 * Holds two helpers. Utility sets a ListView's height to the sum of its measured rows, but never
 * less than a minimum that fills the space below a given y. ImageDownloader downloads an image
 * with WebClient and decodes it into a Bitmap; a failed download gives null.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace EvriMex.Droid.Helpers
{
    public static class Utility
    {
        public static void SetListViewHeightBasedOnChildren(ListView listView, float y, int height)
        {
            var listAdapter = listView.Adapter;
            // A list without an adapter keeps its current layout.
            if (listAdapter == null)
            {
                return;
            }

            int totalHeight = 0;
            int desiredWidth = View.MeasureSpec.MakeMeasureSpec(listView.Width, MeasureSpecMode.Unspecified);

            for (int i = 0; i < listAdapter.Count; i++)
            {
                // Passing null as the recycled view makes each row a fresh view, so every row is
                // built once just to be measured.
                var listItem = listAdapter.GetView(i, null, listView);
                listItem.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                // A height spec of 0 means unspecified with size 0, so each row reports its
                // natural height.
                listItem.Measure(desiredWidth, 0);
                totalHeight += listItem.MeasuredHeight;
            }

            ViewGroup.LayoutParams @params = listView.LayoutParameters;
            // Example: height 1000 and y 300 give the test value 720. A total of 500 rows' height
            // is under that, so the height becomes 750; a total of 800 is kept as 800.
            if (totalHeight < height - y + 20)
            {
                @params.Height = (int)(height - y + 50);
            }
            else
            {
                @params.Height = totalHeight;
            }
            listView.LayoutParameters = @params;
            listView.RequestLayout();
        }
    }

    public static class ImageDownloader
    {
        public static async Task<Bitmap> GetImageBitmapFromUrl(string url)
        {
            using (var webClient = new System.Net.WebClient())
            {
                var uri = new Uri(url);
                byte[] imageBytes = null;
                try
                {
                    imageBytes = await webClient.DownloadDataTaskAsync(uri);
                }
                catch (Exception)
                {
                    // Only a download failure returns null here; the result of decoding is passed
                    // on as is.
                    return null;
                }
                return await BitmapFactory.DecodeByteArrayAsync(imageBytes, 0, imageBytes.Length);
            }
        }
    }
}
