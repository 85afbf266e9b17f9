/*
 * Wraps the device and slot payloads in the shared code-and-message result shape.
 */
namespace EFaturaContracts.Result
{
    public class GetDeviceInfoResult : BaseResult
    {
        public DeviceInfo DeviceInfo { get; set; }
    }

    public class GetSlotInfoResult : BaseResult
    {
        public NSlot Slot { get; set; }
    }
}
