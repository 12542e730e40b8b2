/*
 * Relays each BLE characteristic update to OnMessageReceived subscribers as the characteristic's
 * value, with "MessageReceiver" as sender. Instance is a lazily created singleton, but the
 * implicit constructor is public, so separate receivers can also exist.
 */
using System;
using Plugin.BLE.Abstractions.EventArgs;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;

public class MessageReceivedEventArgs : EventArgs
{
    public byte[] Data { get; set; }
}

public class MessageReceiver
{
    private static readonly Lazy<MessageReceiver> Lazy = new(() => new MessageReceiver());

    public static MessageReceiver Instance
    {
        get
        {
            return Lazy.Value;
        }
    }

    public event MessageReceivedHandler OnMessageReceived;

    public void MessageReceivedFromTransmitter(object sender, CharacteristicUpdatedEventArgs e)
    {
        OnMessageReceived?.Invoke("MessageReceiver", new MessageReceivedEventArgs { Data = e.Characteristic.Value });
    }
}
