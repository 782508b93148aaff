/*
 * Stores one session event in the SessionEvents table, keyed by a Guid generated at construction.
 * Type and Description come from a SessionEventMessage, and SessionId ties the row to a Session.
 */
using System;
using ElsaNix.Library.Interface.Model;
using SQLite;

namespace ElsaNix.Library.Models
{
    [Table("SessionEvents")]
    public class SessionEvent : IEntity, ISessionEntity
    {
        [PrimaryKey]
        public Guid Id { get; set; } = Guid.NewGuid();
        public bool IsSync { get; set; }
        public Guid SessionId { get; set; }
        public DateTimeOffset RecivedTime { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
    }
}
