/*
 * Carries one device's identifier, name and signal image as plain settable properties.
 */
namespace QUAVOVIK.Barracuda.App.Dto
{
    public class DeviceDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string SignalImage { get; set; }
    }
}
