// Stands in for Xamarin.Forms: Device, the platform the host reports and the main-thread call.
using System;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";

        public static string RuntimePlatform { get; set; }

        public static void BeginInvokeOnMainThread(Action action)
        {
            action();
        }
    }
}
