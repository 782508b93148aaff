/*
 * Turns application lifecycle calls into Rx streams. OnBackground pushes a Unit through the
 * backgrounding subject and OnForeground pushes one through the resuming subject. Only observers
 * subscribed to WhenBackgrounding or WhenResuming at that moment receive it, because plain
 * subjects replay nothing to later subscribers.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using ElsaNix.Library.Interface.ApplicationInfrostructure;

namespace ElsaNix.Library.ApplicationInfrostructure
{
    public class AppStateImpl : IAppState, IAppLifecycle
    {
        private readonly Subject<object> backgrounding = new Subject<object>();

        private readonly Subject<object> resuming = new Subject<object>();

        public IObservable<object> WhenBackgrounding() => this.backgrounding;

        public IObservable<object> WhenResuming() => this.resuming;

        public void OnBackground() => this.backgrounding.OnNext(Unit.Default);

        public void OnForeground() => this.resuming.OnNext(Unit.Default);
    }
}
