/*
 * Accepts heart-rate messages and asynchronously yields a color message, which callers can cancel.
 */
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Interface.Messages;

namespace ElsaNix.Library.Interface
{
    public interface IColorCalculator
    {
        void AddHrMessage(HrDeviceDataMessage message);
        Task<ColorDataMessage> GetColorAsync(CancellationToken token);
    }
}
