/*
 * Shows a row of thumbnails from two parallel URL lists. Thumbnail i comes from the first list,
 * and a tap opens a dialog loading entry i of the second. Each view holder is a bare ImageView
 * whose click handler reads the index set at its last bind.
 */
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using EvriMex.Droid.Helpers;

namespace EvriMex.Droid.Adapters
{
    /// <summary>
    /// A gallery of thumbnails; tapping one shows the full-size image at the same index in a
    /// dialog.
    /// </summary>
    public class ImagesRecyclerAdapter : RecyclerView.Adapter
    {
        private readonly List<string> _thumbs;
        /// <summary>
        /// Must hold an entry for every thumbnail index, with the same order; a tap at an index
        /// past its end throws.
        /// </summary>
        private readonly List<string> _mobile;
        private readonly Activity _activity;

        public ImagesRecyclerAdapter(List<string> thumbs, List<string> mobile, Activity activity)
        {
            _thumbs = thumbs;
            _mobile = mobile;
            _activity = activity;
        }

        public override int ItemCount
        {
            get
            {
                // Only the thumbnail list decides how many cells exist.
                return _thumbs.Count;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new ImageViewHolder(new ImageView(parent.Context));
            // The handler is attached once per holder and reads holder.Index when tapped, not a
            // captured position. This way a recycled holder opens the image for the cell it
            // currently shows.
            holder.ItemView.Click += (sender, e) => ShowImage(holder.Index);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var imageHolder = (ImageViewHolder)holder;
            // Updated on every bind, so the click handler always sees the position last bound to
            // this holder.
            imageHolder.Index = position;
            ((ImageView)holder.ItemView).LoadFromUrl(_thumbs[position]);
        }

        private void ShowImage(int index)
        {
            var dialog = new Dialog(_activity);
            var image = new ImageView(_activity);
            dialog.SetContentView(image);
            dialog.Show();
            // The download starts after the dialog is shown, so the dialog is blank until it
            // finishes and stays blank if it fails.
            image.LoadFromUrl(_mobile[index]);
        }

        private class ImageViewHolder : RecyclerView.ViewHolder
        {
            /// <summary>
            /// Position of the last bind; it is read by the click handler set in
            /// OnCreateViewHolder.
            /// </summary>
            public int Index;

            public ImageViewHolder(View itemView) : base(itemView)
            {
            }
        }
    }
}
