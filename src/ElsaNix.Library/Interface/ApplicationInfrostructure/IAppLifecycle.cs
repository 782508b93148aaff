/*
 * Callbacks an implementer receives as the app enters foreground or background.
 */
namespace ElsaNix.Library.Interface.ApplicationInfrostructure
{
    public interface IAppLifecycle
    {
        void OnForeground();
        void OnBackground();
    }
}
