using ElsaNix.Library.Interface.Model;
using ElsaNix.Life.Core.Models.Api;
using ElsaNix.Library.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElsaNix.Life.Core.Common.Fakes
{
  /// <seealso cref="ElsaNix.Life.Core.Common.IElsaNixLifeApi" />
  public class FakeSmartLampApi : IElsaNixLifeApi
  {
    /// <summary>
    /// Timestamps the fix asynchronous.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    /// <param name="token">The token.</param>
    public Task<DefaultResponse> TimestampFixAsync(string userId, CancellationToken token)
    {
      // Every member throws. ElsaNixLifeUploader.UploadAsync calls TimestampFixAsync first, so
      // this fake cannot stand behind an uploader that is actually run.
      throw new NotImplementedException();
    }

    /// <summary>
    /// Uploads the asynchronous.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="entities">The entities.</param>
    /// <param name="token">The token.</param>
    public Task<DefaultResponse> UploadAsync<T>(Session session, IEnumerable<T> entities, CancellationToken token)
        where T : IEntity, ISessionEntity, new()
    {
      throw new NotImplementedException();
    }
  }
}
