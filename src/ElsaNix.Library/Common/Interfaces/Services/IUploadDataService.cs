/*
 * Gives the data-upload background service its own interface type with no extra members.
 */
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Interfaces.Services
{
    public interface IUploadDataService : IBackgroundService
    {
    }
}
