/*
 * Joins IViewModel and IDisposable into one contract with no members of its own.
 */
using System;
using ElsaNix.Library.Interface.ApplicationInfrostructure;

namespace ElsaNix.Life.Core.ViewModels
{
    public interface IMainViewModel : IViewModel, IDisposable
    {
    }
}
