/*
 * Exposes app backgrounding and resuming as observable streams of untyped events.
 */
using System;

namespace ElsaNix.Library.Interface.ApplicationInfrostructure
{
    public interface IAppState
    {
        IObservable<object> WhenBackgrounding();
        IObservable<object> WhenResuming();
    }
}
