namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement
{
    /// <summary>
    /// Define a event on process received message
    /// </summary>
    /// <param name="source">Sender of event</param>
    /// <param name="e">Message raw data</param>
    public delegate void MessageReceivedHandler(object source, MessageReceivedEventArgs e);
}
