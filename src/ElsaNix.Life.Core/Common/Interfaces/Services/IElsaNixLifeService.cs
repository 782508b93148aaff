/*
 * Declares a background-service type that adds no members of its own.
 */
using ElsaNix.Library.Interface;

namespace ElsaNix.Life.Core.Common.Interfaces.Services
{
    public interface IElsaNixLifeService : IBackgroundService
    {
    }
}
