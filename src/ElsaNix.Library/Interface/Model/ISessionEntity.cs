/*
 * Links a record to its session by Guid and stamps the time received.
 */
using System;
namespace ElsaNix.Library.Interface.Model
{
    public interface ISessionEntity
    {
        Guid SessionId { get; set; }
        DateTimeOffset RecivedTime { get; set; }
    }
}
