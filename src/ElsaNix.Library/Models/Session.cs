/*
 * Stores a recording session in the Sessions table; its Id is the value SetSession copies into
 * each session entity.
 */
using System;
using SQLite;

namespace ElsaNix.Library.Models
{
    [Table("Sessions")]
    public class Session
    {
        [PrimaryKey]
        public Guid Id { get; set; } = Guid.NewGuid();
        public string UserId { get; set; }
        public string HrDeviceMac { get; set; }
        public DateTimeOffset StartTime { get; set; }
    }
}
