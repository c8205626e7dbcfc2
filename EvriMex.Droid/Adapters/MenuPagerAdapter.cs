using Android.Support.V4.App;
using Android.Support.V4.View;
using EvriMex.Droid.Activities;
using EvriMex.Droid.Fragments;

namespace EvriMex.Droid.Adapters
{
    /// <summary>
    /// The main screen's four pages, in the order of MainActivity.Fragments. Each page is made
    /// once, so GetItem and GetFragment hand out the same instance.
    /// </summary>
    public class MenuPagerAdapter : FragmentPagerAdapter
    {
        private readonly Fragment[] _fragments;

        public MenuPagerAdapter(FragmentManager fm, MainActivity activity, ViewPager pager) : base(fm)
        {
            _fragments = new Fragment[]
            {
                new ToursFragment(),
                new FavoritesFragment(),
                new NewsFragment(),
                new SettingsFragment()
            };
        }

        public override int Count
        {
            get
            {
                return _fragments.Length;
            }
        }

        public override Fragment GetItem(int position)
        {
            return _fragments[position];
        }

        public Fragment GetFragment(int position)
        {
            return _fragments[position];
        }
    }
}
