using ElsaNix.Library.Interface.Model;
using ElsaNix.Life.Core.Models.Api;
using ElsaNix.Library.Models;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElsaNix.Life.Core.Common
{
  /// <summary>
  /// Used by ElsaNixLifeUploader: TimestampFixAsync once per uploader, then UploadAsync once per
  /// batch of one session's entities of a single type T.
  /// </summary>
  public interface IElsaNixLifeApi
  {
    /// <summary>
    /// Uploads the asynchronous.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="entities">The entities.</param>
    /// <param name="token">The token.</param>
    Task<DefaultResponse> UploadAsync<T>(Session session, IEnumerable<T> entities, CancellationToken token)
        where T : IEntity, ISessionEntity, new();

    /// <summary>
    /// Timestamps the fix asynchronous.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    /// <param name="token">The token.</param>
    Task<DefaultResponse> TimestampFixAsync(string userId, CancellationToken token);
  }
}
