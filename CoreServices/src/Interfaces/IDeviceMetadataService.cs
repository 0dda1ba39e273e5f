/*
 * Reports the device manufacturer, model, OS version, app version, memory in use as a float, and
 * total RAM.
 */
namespace CoreServices.Interfaces
{
    public interface IDeviceMetadataService
    {
        string GetManufacturer();

        string GetModel();

        string GetVersionOS();

        string GetCurrentVersion();

        float GetUsedMemoryInfo();

        MemorySize GetDeviceTotalRamMemorySize();
    }
}
