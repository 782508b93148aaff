/*
 * Refit contract for the backend: three UploadAsync overloads, told apart by session type, post
 * intervals, positions or events, and a GET call passes user, local timestamp and OS.
 */
using System.Threading.Tasks;
using ElsaNix.Life.Core.Models.Api;
using Refit;
using System.Threading;

namespace ElsaNix.Life.Core.Common.Interfaces
{
    public interface IElsaNixLifeRefitApi
    {
        [Post("/rrs")]
        Task<DefaultResponse> UploadAsync(SessionWithHrIntervals session, CancellationToken token);
        [Post("/gps")]
        Task<DefaultResponse> UploadAsync(SessionWithPositions session, CancellationToken token);
        [Post("/events")]
        Task<DefaultResponse> UploadAsync(SessionWithSessionEvent session, CancellationToken token);
        /// <summary>
        /// Refit fills both path segments and the os query value from the matching parameters.
        /// </summary>
        [Get("/timestamp_fix/{userId}/{localTimeStamp}?os={os}")]
        Task<DefaultResponse> TimestampFix(string userId, long localTimeStamp, string os, CancellationToken token);
    }
}
