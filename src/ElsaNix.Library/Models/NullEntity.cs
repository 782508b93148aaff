/*
 * Placeholder entity for messages that have no storable form; it lacks ISessionEntity, so
 * SetSession leaves it unchanged.
 */
using System;
using ElsaNix.Library.Interface.Model;

namespace ElsaNix.Library.Models
{
    public class NullEntity : IEntity
    {
        public Guid Id { get; set; }
        public bool IsSync { get; set; }
    }
}
