/*
 * Supplies the system language, which BaseViewModel.Language reads on each access.
 */
namespace EvriMex.Core.Providers
{
    public interface ILanguageProvider
    {
        string GetSystemLanguage(); 
    }
}
