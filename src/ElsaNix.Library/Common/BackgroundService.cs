/*
 * Base for background services: IsWorking starts at false and replays its latest value to each new
 * subscriber, and dispose collects the service's subscriptions.
 */
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace ElsaNix.Library.Common
{
    public abstract class BackgroundService
    {
        protected BehaviorSubject<bool> IsWorking { get; } = new BehaviorSubject<bool>(false);

        protected readonly CompositeDisposable dispose = new CompositeDisposable();
    }
}
