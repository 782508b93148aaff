// Stands in for Microsoft.AppCenter: starting the analytics services, which do not exist here.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Empty here; AppCenter starts the given services.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}
