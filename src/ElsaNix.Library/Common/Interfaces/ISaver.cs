/*
 * Declares asynchronous saving of a batch of messages of one IMessage type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Interfaces
{
    public interface ISaver
    {
        Task SaveAsync<T>(IEnumerable<T> messages) where T : IMessage;
    }
}
