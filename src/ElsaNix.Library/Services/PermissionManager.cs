/*
 * Checks through the injected geolocator that location can be used, throwing PermissionException
 * if the device lacks geolocation or has it switched off; otherwise it completes at once.
 */
using System.Threading.Tasks;
using ElsaNix.Library.Common.Errors;
using ElsaNix.Library.Common.Interfaces;
using Plugin.Geolocator.Abstractions;

namespace ElsaNix.Library.Services
{
    public class PermissionManager : IPermissionManager
    {
        private readonly IGeolocator geolocator;

        public PermissionManager(IGeolocator geolocator)
        {
            this.geolocator = geolocator;
        }

        /// <summary>
        /// The method is not async, so a failed check throws at the call itself instead of
        /// returning a faulted task.
        /// </summary>
        public Task CheckAsync()
        {
            if (!this.geolocator.IsGeolocationAvailable)
            {
                throw new PermissionException("Геолокация недоступна на этом устройстве");
            }

            if (!this.geolocator.IsGeolocationEnabled)
            {
                throw new PermissionException("Пожалуйста, включите геолокацию");
            }

            return Task.CompletedTask;
        }
    }
}
