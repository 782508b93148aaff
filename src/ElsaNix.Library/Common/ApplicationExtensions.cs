/*
 * Resolves services for an Application from the SimpleInjector container it exposes through
 * IApplication. The cast throws InvalidCastException when the running app does not implement that
 * interface, and Log is a shortcut for resolving ILoggingService.
 */
using ElsaNix.Library.Common.Interface;
using ElsaNix.Library.Interface;
using Xamarin.Forms;

namespace ElsaNix.Library.Common
{
    public static class ApplicationExtensions
    {
        public static T GetInstance<T>(this Application application) where T : class
        {
            return ((IApplication)application).Container.GetInstance<T>();
        }

        public static ILoggingService Log(this Application application)
        {
            return application.GetInstance<ILoggingService>();
        }
    }
}
