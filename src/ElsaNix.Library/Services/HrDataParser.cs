/*
 * Decodes a Bluetooth heart-rate measurement payload. The payload is a flags byte, then an 8-bit
 * or 16-bit rate, then an optional 2-byte energy field that is skipped, then RR intervals. Input
 * too short for the fields its flags announce yields a NullDeviceDataMessage.
 */
using System;
using System.Collections.Generic;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Interface.Messages;

namespace ElsaNix.Library.Services
{
    public class HrDataParser : IDataParser
    {
        private const byte HeartRateIs16Bit = 0x01;
        private const byte EnergyExpendedPresent = 0x08;
        private const byte RrIntervalsPresent = 0x10;

        public IDeviceDataMessage Parse(byte[] reportData)
        {
            if (reportData == null || reportData.Length < 2)
            {
                return new NullDeviceDataMessage();
            }

            var flags = reportData[0];
            var offset = 1;
            int bpm;

            if ((flags & HeartRateIs16Bit) != 0)
            {
                if (reportData.Length < offset + 2)
                {
                    return new NullDeviceDataMessage();
                }

                bpm = ReadUInt16(reportData, offset);
                offset += 2;
            }
            else
            {
                bpm = reportData[offset];
                offset += 1;
            }

            if ((flags & EnergyExpendedPresent) != 0)
            {
                if (reportData.Length < offset + 2)
                {
                    return new NullDeviceDataMessage();
                }

                offset += 2;
            }

            var rrs = new List<int>();

            if ((flags & RrIntervalsPresent) != 0)
            {
                for (; offset + 2 <= reportData.Length; offset += 2)
                {
                    // RR values arrive in 1/1024-second units: 0x29 0x03 reads as 809 and becomes
                    // round(809 × 1000 / 1024) = 790 ms. The loop stops when fewer than two bytes
                    // remain, so an odd trailing byte is ignored.
                    rrs.Add((int)Math.Round(ReadUInt16(reportData, offset) * 1000 / 1024.0));
                }
            }

            return new HrDeviceDataMessage { Bpm = bpm, Rrs = rrs };
        }

        private static int ReadUInt16(byte[] data, int offset)
        {
            // Little-endian read: the shift binds before the OR, so bytes 0x29 and 0x03 give
            // 0x0329.
            return data[offset] | data[offset + 1] << 8;
        }
    }
}
