using Android.Support.V4.App;
using EvriMex.Droid.Activities;

namespace EvriMex.Droid.Fragments
{
    /// <summary>
    /// Subscribes each fragment to the language-change event of its host MainActivity while it is
    /// started.
    /// </summary>
    public class BaseFragment : Fragment
    {
        public override void OnStart()
        {
            base.OnStart();
            (Activity as MainActivity).LanguageChanged += LanguageChanged;
        }

        public override void OnStop()
        {
            (Activity as MainActivity).LanguageChanged -= LanguageChanged;
            base.OnStop();
        }

        protected virtual void LanguageChanged()
        {

        }
    }
}
