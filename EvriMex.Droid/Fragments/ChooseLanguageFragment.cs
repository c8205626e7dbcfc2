/*
 * A support-free Android fragment whose creation and view creation only pass through to the base
 * class, so it adds no layout or behavior of its own.
 */
using Android.App;
using Android.OS;
using Android.Views;

namespace EvriMex.Droid.Fragments
{
    public class ChooseLanguageFragment : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base implementation supplies the view, so this fragment shows nothing it builds
            // itself.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
