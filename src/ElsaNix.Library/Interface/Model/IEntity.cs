/*
 * Stored entity shape: a Guid identity plus a flag for sync state.
 */
using System;
namespace ElsaNix.Library.Interface.Model
{
    public interface IEntity
    {
        Guid Id { get; set; }
        bool IsSync { get; set; }
    }
}
