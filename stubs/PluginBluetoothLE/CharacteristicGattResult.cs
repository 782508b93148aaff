// Stands in for Plugin.BluetoothLE: a value read or notified by a characteristic.
namespace Plugin.BluetoothLE
{
    public class CharacteristicGattResult
    {
        public CharacteristicGattResult(IGattCharacteristic characteristic, byte[] data)
        {
            this.Characteristic = characteristic;
            this.Data = data;
        }

        public IGattCharacteristic Characteristic { get; }
        public byte[] Data { get; }
    }
}
