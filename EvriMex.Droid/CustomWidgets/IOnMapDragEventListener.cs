/*
 * Defines one parameterless callback for notifying that a map was dragged.
 */
namespace EvriMex.Droid.CustomWidgets
{
    public interface IOnMapDragEventListener
    {
        void OnMapDragged();
    }
}
