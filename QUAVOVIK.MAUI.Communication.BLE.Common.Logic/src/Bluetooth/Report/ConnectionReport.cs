namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report
{
    /// <summary>
    /// Report when try to connect to a device
    /// </summary>
    public class ConnectionReport : ReportBase
    {
    }
}
