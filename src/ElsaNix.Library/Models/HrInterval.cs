/*
 * Stores one RR interval, in milliseconds, in the HrIntervals table, keyed by a Guid created with
 * the object. IsSync and SessionId drive the unsynced-row queries in SQLiteContext.
 */
using System;
using ElsaNix.Library.Interface.Model;
using SQLite;

namespace ElsaNix.Library.Models
{
    [Table("HrIntervals")]
    public class HrInterval : IEntity, ISessionEntity
    {
        [PrimaryKey]
        public Guid Id { get; set; } = Guid.NewGuid();
        public bool IsSync { get; set; }
        public Guid SessionId { get; set; }
        public DateTimeOffset RecivedTime { get; set; }
        public int Rr { get; set; }
    }
}
