/*
 * Sends session data and a timestamp call to the backend through a Refit-generated client. Each
 * public call first checks connectivity, then builds a new Refit client over one shared handler,
 * sends the request, and requires the response status to be 1. Refit's ApiException is logged and
 * rethrown wrapped in ConnectionException, as is the offline case. UploadAsync<T> routes a generic
 * batch to the upload method that matches its element type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Life.Core.Common.Interfaces;
using ElsaNix.Life.Core.Models.Api;
using ElsaNix.Library.Common.Errors;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Interface.Model;
using ElsaNix.Library.Models;
using Plugin.Connectivity.Abstractions;
using Refit;
using Xamarin.Forms;
using IConnectivity = Plugin.Connectivity.Abstractions.IConnectivity;
using HrInterval = ElsaNix.Library.Models.HrInterval;
using SessionEvent = ElsaNix.Library.Models.SessionEvent;
using HueColor = ElsaNix.Library.Models.HueColor;

namespace ElsaNix.Life.Core.Common
{
    public class ElsaNixLifeApi : IElsaNixLifeApi
    {
        private string Tag => GetType().Name;

        private readonly ILoggingService loggingService;

        private readonly IConnectivity connectivity;

        /// <summary>
        /// Shared by every client that CreateApi builds; each HttpClient is created with
        /// disposeHandler false, so disposing one of them leaves this handler usable by the others.
        /// </summary>
        private readonly HttpMessageHandler handler = new HttpClientHandler();

        public ElsaNixLifeApi(IElsaNixLifeSettings settings, ILoggingService loggingService, IConnectivity connectivity)
        {
            // Copied once here, so a later change to the settings address only applies if
            // BaseApiAddress is also set on this instance.
            BaseApiAddress = settings.BaseApiAddress;
            this.loggingService = loggingService;
            this.connectivity = connectivity;
        }

        public string BaseApiAddress { get; set; }

        public IElsaNixLifeRefitApi CreateApi()
        {
            // A new Refit client is built on every call and serializes with Newtonsoft.Json.
            return RestService.For<IElsaNixLifeRefitApi>(new HttpClient(this.handler, false) { BaseAddress = new Uri(BaseApiAddress) }, new RefitSettings(new NewtonsoftJsonContentSerializer()));
        }

        public async Task<DefaultResponse> UploadAsync<T>(Session session, IEnumerable<T> entities, CancellationToken token) where T : IEntity, ISessionEntity, new()
        {
            // T is compared by exact type, so a subclass of a listed type matches no branch and
            // reaches the exception at the end.
            if (typeof(HrInterval) == typeof(T))
            {
                return await this.UploadIntervalsAsync(session, (IEnumerable<HrInterval>)entities, token);
            }

            if (typeof(HueColor) == typeof(T))
            {
                return await this.UploadSessionEventsAsync(session, (IEnumerable<SessionEvent>)entities, token);
            }

            if (typeof(SessionEvent) == typeof(T))
            {
                return await this.UploadSessionEventsAsync(session, (IEnumerable<SessionEvent>)entities, token);
            }

            if (typeof(Position) == typeof(T))
            {
                return await this.UploadSessionPositionsAsync(session, (IEnumerable<Position>)entities, token);
            }

            throw new ArgumentOutOfRangeException("UploadAsync<T>()");
        }

        public async Task<DefaultResponse> UploadIntervalsAsync(Session session, IEnumerable<HrInterval> intervals, CancellationToken token)
        {
            var response = new DefaultResponse();

            // The offline case throws before any client is built and is not logged.
            if (!this.connectivity.IsConnected)
            {
                throw new ConnectionException(Tag, "Network is unreachable");
            }

            var api = this.CreateApi();
            try
            {
                response = await api.UploadAsync(new SessionWithHrIntervals(session, intervals), token);
                // CheckResponse throws a plain Exception, not an ApiException, so a bad status is
                // neither logged nor wrapped by the catch below.
                this.CheckResponse(response);
            }
            catch (ApiException e)
            {
                // Count() enumerates the intervals again only to report their number in the log.
                this.loggingService.Error(e, $"{Tag} {nameof(UploadIntervalsAsync)} exception: {e.Message} session:{session} intervals:{intervals.Count()}");
                throw new ConnectionException(Tag, "Request was unsuccessful", e);
            }

            return response;
        }

        private void CheckResponse(DefaultResponse response)
        {
            // Any status other than 1, including a default 0 from an empty body, is treated as
            // failure.
            if (response.status != 1)
            {
                throw new Exception($"Response Status equal: {response.status}");
            }
        }

        public async Task<DefaultResponse> UploadSessionEventsAsync(Session session, IEnumerable<SessionEvent> sessionEvents, CancellationToken token)
        {
            var response = new DefaultResponse();

            if (!this.connectivity.IsConnected)
            {
                throw new ConnectionException(Tag, "Network is unreachable");
            }

            var api = this.CreateApi();
            try
            {
                response = await api.UploadAsync(new SessionWithSessionEvent(session, sessionEvents), token);
                this.CheckResponse(response);
            }
            catch (ApiException e)
            {
                this.loggingService.Error(e, $"{Tag} {nameof(UploadIntervalsAsync)} exception: {e.Message} session:{session} intervals:{sessionEvents.Count()}");
                throw new ConnectionException(Tag, "Request was unsuccessful", e);
            }

            return response;
        }

        public async Task<DefaultResponse> UploadSessionPositionsAsync(Session session, IEnumerable<Position> positions, CancellationToken token)
        {
            var response = new DefaultResponse();

            if (!this.connectivity.IsConnected)
            {
                throw new ConnectionException(Tag, "Network is unreachable");
            }

            var api = this.CreateApi();
            try
            {
                response = await api.UploadAsync(new SessionWithPositions(session, positions), token);
                this.CheckResponse(response);
            }
            catch (ApiException e)
            {
                this.loggingService.Error(e, $"{Tag} {nameof(UploadIntervalsAsync)} exception: {e.Message} session:{session} intervals:{positions.Count()}");
                throw new ConnectionException(Tag, "Request was unsuccessful", e);
            }

            return response;
        }

        public async Task<DefaultResponse> TimestampFixAsync(string userId, CancellationToken token)
        {
            var response = new DefaultResponse();

            if (!this.connectivity.IsConnected)
            {
                throw new ConnectionException(Tag, "Network is unreachable");
            }

            var api = this.CreateApi();
            // The local wall-clock time is read as if it were UTC: for example, 12:00 local time
            // at UTC+3 gives the milliseconds of 12:00 UTC, not of 09:00 UTC.
            var localTimeStamp = new DateTimeOffset(DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified), TimeSpan.FromMinutes(0)).ToUnixTimeMilliseconds();
            // Every platform other than iOS is reported as "android".
            var runtimePlatform = Device.RuntimePlatform == Device.iOS ? "ios" : "android";
            try
            {
                response = await api.TimestampFix(userId, localTimeStamp, runtimePlatform, token);
                this.CheckResponse(response);
            }
            catch (ApiException e)
            {
                this.loggingService.Error(e, $"{Tag} {nameof(TimestampFixAsync)} exception: {e.Message} userId:{userId} localTimeStamp:{localTimeStamp}");
                throw new ConnectionException(Tag, "Request was unsuccessful", e);
            }

            return response;
        }
    }
}
