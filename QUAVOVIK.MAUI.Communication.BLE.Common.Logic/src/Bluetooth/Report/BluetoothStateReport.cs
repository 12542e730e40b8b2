namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report
{
    /// <summary>
    /// Report about the bluetooth state validity
    /// </summary>
    public class BluetoothStateReport : ReportBase
    {
    }
}
