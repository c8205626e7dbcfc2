/*
 * Declares a single no-argument callback for image-click notifications.
 */
namespace EvriMex.Droid.Adapters
{
    public interface IOnImageClickListener
    {
        void OnImageClick();
    }
}
