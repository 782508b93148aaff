// Stands in for Plugin.BluetoothLE: what a scan looks for.
using System;
using System.Collections.Generic;

namespace Plugin.BluetoothLE
{
    public class ScanConfig
    {
        public List<Guid> ServiceUuids { get; set; } = new List<Guid>();
    }
}
