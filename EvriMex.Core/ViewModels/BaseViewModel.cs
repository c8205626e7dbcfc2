/*
 * Base for view models that hold the loaded Model and an error text; Language asks the provider on
 * every read, so each request uses the current system language.
 */
using EvriMex.Core.Providers;
using EvriMex.Core.Services.Abstract;

namespace EvriMex.Core.ViewModels
{
    public class BaseViewModel<T>
    {
        public BaseViewModel(ILanguageProvider languageProvider)
        {
            _languageProvider = languageProvider;
        }

        private ILanguageProvider _languageProvider;

        protected string Language { get { return _languageProvider.GetSystemLanguage(); } }

        public T Model { get; set; }

        public string DisplayMessage { get; set; }
    }
}
