/*
 * Stores one location fix in the Positions table, with a Guid key created at construction. Only
 * latitude, longitude and accuracy are kept from a LocationInfoMessage, and SessionId links the
 * row to a Session.
 */
using System;
using ElsaNix.Library.Interface.Model;
using SQLite;

namespace ElsaNix.Library.Models
{
    [Table("Positions")]
    public class Position : IEntity, ISessionEntity
    {
        [PrimaryKey]
        public Guid Id { get; set; } = Guid.NewGuid();
        public bool IsSync { get; set; }
        public Guid SessionId { get; set; }
        public DateTimeOffset RecivedTime { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Accuracy { get; set; }
    }
}
