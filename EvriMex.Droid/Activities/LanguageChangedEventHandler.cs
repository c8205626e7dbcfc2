/*
 * Declares a parameterless, void-returning delegate type for language-change handlers.
 */
namespace EvriMex.Droid.Activities
{
    public delegate void LanguageChangedEventHandler();
}
