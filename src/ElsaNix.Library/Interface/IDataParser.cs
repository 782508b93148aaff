/*
 * Turns a raw report byte array into a device data message.
 */
namespace ElsaNix.Library.Interface
{
    public interface IDataParser
    {
        IDeviceDataMessage Parse(byte[] reportData);
    }
}
