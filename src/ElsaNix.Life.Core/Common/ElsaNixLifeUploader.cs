/*
 * Uploads local, not-yet-synced session data to the remote API in packages, then removes synced
 * rows from the local database. UploadAsync sends a one-time timestamp fix first. It then drains
 * heart-rate intervals, session events and positions in that order, each through the generic
 * UploadAsync<T> loop, and ends with DeleteSyncDataAsync. Rows are marked synced only after their
 * HTTP upload returns.
 */
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Interface.Model;
using ElsaNix.Library.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ElsaNix.Life.Core.Common
{
  /// <summary>
  /// Elsanix life uploader
  /// </summary>
  /// <seealso cref="ElsaNix.Library.Common.Interfaces.IUploader" />
  public class ElsaNixLifeUploader : IUploader
  {
    private const string Tag = nameof(ElsaNixLifeUploader);
    private readonly ISQLiteContext context;
    private readonly IElsaNixLifeSettings settings;
    private readonly IElsaNixLifeApi httpUploader;
    private readonly ILoggingService loggingService;
    private readonly IMessenger     messenger;
    private readonly IClock         clock;
    /// <summary>
    /// Per-instance flag, so each new uploader instance sends the timestamp fix again.
    /// </summary>
    private bool sendTimeStampFix;

    /// <summary>
    /// Initializes a new instance of the <see cref="ElsaNixLifeUploader"/> class.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="httpUploader">The HTTP uploader.</param>
    /// <param name="loggingService">The logging service.</param>
    /// <param name="messenger">The messenger.</param>
    /// <param name="clock">The clock.</param>
    public ElsaNixLifeUploader(ISQLiteContext context, IElsaNixLifeSettings settings,
      IElsaNixLifeApi httpUploader, ILoggingService loggingService, IMessenger messenger, IClock clock)
    {
      this.context = context;
      this.settings = settings;
      this.httpUploader = httpUploader;
      this.loggingService = loggingService;
      this.messenger = messenger;
      this.clock = clock;
    }

    /// <summary>
    /// Uploads ElsaNix data.
    /// </summary>
    /// <param name="token">The cancellation token.</param>
    public async Task UploadAsync(System.Threading.CancellationToken token)
    {
      // An exception from any of these awaits propagates and skips the later steps, so
      // DeleteSyncDataAsync runs only after all three tables uploaded without error.
      await TimestampFixAsync(token);
      await UploadAsync<HrInterval>(token);
      await UploadAsync<SessionEvent>(token);
      await UploadAsync<Position>(token);
      await context.DeleteSyncDataAsync();
    }

    private async Task TimestampFixAsync(System.Threading.CancellationToken token)
    {
      if (!sendTimeStampFix)
      {
        // The null-conditional passes a null user name when no UserInformation is set.
        await httpUploader.TimestampFixAsync(settings.UserInformation?.UserName, token);
        // Set only after the call completes, so a failed call is retried on the next UploadAsync.
        sendTimeStampFix = true;
      }
    }

    private async Task UploadAsync<T>(System.Threading.CancellationToken token) where T : class, IEntity, ISessionEntity, new()
    {
      // The unsynced count is queried again on every pass, so the loop ends only once the passes
      // have marked every row synced.
      while (await context.Table<T>().Where(x => !x.IsSync).CountAsync() > 0)
      {
        loggingService.Debug($"{Tag} UploadAsync {typeof(T)} In while loop");
        // The session of the minimum entity decides which session's rows make up this package.
        var minEntity = await context.GetMinEntityAsync<T>();
        var session = await context.Table<Session>().Where(x => x.Id == minEntity.SessionId).FirstAsync();
        // IntervalsPerPackage caps how many rows one HTTP request carries.
        var entities = (await context.GetEntitiesAsync<T>(session.Id, settings.IntervalsPerPackage)).ToList();
        await httpUploader.UploadAsync(session, entities, token);
        // Rows are flagged only after the upload returns; if it throws they stay unsynced and go
        // out again on a later run.
        entities.ForEach(x => x.IsSync = true);
        await context.UpdateAllAsync(entities);
        // One success message is published per uploaded package, stamped with the injected clock's
        // time.
        messenger.Send(new InfoUploadDataMessage() { DateTime = clock.Now, Status = true });
        loggingService.Debug($"{Tag} UploadAsync uploaded {entities.Count} intervals count:{entities.Count}");
      }
    }
  }
}
