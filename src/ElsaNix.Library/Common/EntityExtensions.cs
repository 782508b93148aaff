/*
 * Converts incoming messages into database entities and tags them with a session. ConvertToEntity
 * maps heart-rate device data to one HrInterval per RR value, a location to one Position and a
 * session event to one SessionEvent. Anything else becomes a single NullEntity. SetSession then
 * writes the session id into entities that implement ISessionEntity, and ToObjectString serializes
 * any object to JSON with Json.NET defaults.
 */
using System.Collections.Generic;
using System.Linq;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Interface.Messages;
using ElsaNix.Library.Interface.Model;
using ElsaNix.Library.Models;
using Newtonsoft.Json;

namespace ElsaNix.Library.Common
{
    public static class EntityExtensions
    {
        public static IEnumerable<IEntity> ConvertToEntity(this IMessage message)
        {
            switch (message)
            {
                // Rrs of [790, 805] gives two HrInterval rows that share the message's
                // ReceiveTime, and an empty Rrs list gives an empty sequence. Device messages that
                // carry only connection status fall through to the default case.
                case DeviceMessage device when device.Message is HrDeviceDataMessage hr:
                    return hr.Rrs.Select(rr => new HrInterval { Rr = rr, RecivedTime = hr.ReceiveTime }).ToList();
                case LocationInfoMessage location:
                    return new[] { new Position { Latitude = location.Latitude, Longitude = location.Longitude, Accuracy = location.Accuracy, RecivedTime = location.RecivedTime } };
                case SessionEventMessage sessionEvent:
                    return new[] { new SessionEvent { Type = sessionEvent.Type, Description = sessionEvent.Description, RecivedTime = sessionEvent.RecivedTime } };
                default:
                    return new[] { new NullEntity() };
            }
        }

        public static IEntity SetSession(this IEntity entity, Session session)
        {
            if (entity is ISessionEntity sessionEntity)
            {
                sessionEntity.SessionId = session.Id;
            }

            return entity;
        }

        public static string ToObjectString(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
