/*
 * Builds the app-wide Autofac container when the Android process starts, registering the SQLite,
 * connectivity, API and language providers, the tour and news services, and the view models, then
 * publishes it through a static property. Code that resolves from App.Container must run after
 * OnCreate, since the property stays null until then.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Autofac;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using EvriMex.Core;
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;
using EvriMex.Core.Services.Concrete;
using EvriMex.Core.ViewModels;
using EvriMex.Droid.Helpers;
using EvriMex.Droid.Providers;

namespace EvriMex.Droid
{

    [Application]
    public class App : Application
    {
        public static IContainer Container { get; set; }
        public static readonly string GEORGIAN = "ka";
        public static readonly string ENGLISH = "en";
        public static readonly string Russian = "ru";
        public static readonly string LANGUAGE_PREF_KEY = "language_pref_key";


        /// <summary>
        /// This (IntPtr, JniHandleOwnership) constructor lets the Android runtime create the
        /// managed wrapper for its Java Application object.
        /// </summary>
        public App(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Initialize();
        }

        void Initialize()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SQLitePlatformAndroid>().As<ISQLitePlatform>();
            // SingleInstance makes every resolution share one SQLiteProvider, built with
            // Constants.DBPath as its string constructor argument; the other registrations give a
            // new instance on each resolve.
            builder.RegisterType<SQLiteProvider>().As<ISQLiteProvider>().WithParameter(new TypedParameter(typeof(string), Constants.DBPath)).SingleInstance();
            builder.RegisterType<ConnectivityProvider>().As<IConnectivityProvider>();
            builder.RegisterType<ApiProvider>().As<IApiProvider>();
            builder.RegisterType<LanguageProvider>().As<ILanguageProvider>(); 
            builder.RegisterType<ToursService>().As<IToursService>();
            builder.RegisterType<NewsService>().As<INewsService>();
            builder.RegisterType<MainViewModel>();
            builder.RegisterType<ToursListViewModel>();
            builder.RegisterType<FavouriteToursViewModel>();
            builder.RegisterType<TourDetailsViewModel>();
            builder.RegisterType<RatingsViewModel>();
            builder.RegisterType<NewsListViewModel>();
            builder.RegisterType<NewsDetailsViewModel>();

            Container = builder.Build();
        }
    }

}
