/*
 * Lazily created singleton that frames raw or GCID commands with the protocol encoder and sends
 * them through a one-shot RequestResponse on MessageReceiver.Instance. It decodes the matched
 * reply into a payload or a CommandResponse. Encoding runs outside the single-slot lock, while
 * sending and waiting run inside it, so exchanges through this manager happen one after another. A
 * null command returns null without sending or taking the lock.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.Communication.Protocol;
using QUAVOVIK.Communication.Protocol.Command;
using QUAVOVIK.Communication.Protocol.Checksum;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;

public class MessageManager
{
    private static readonly Lazy<MessageManager> Lazy = new(() => new MessageManager());

    public static MessageManager Instance
    {
        get
        {
            return Lazy.Value;
        }
    }

    private readonly SemaphoreSlim _semaphore = new(1);

    private readonly ProtocolEncoder _encoder;
    private readonly ProtocolDecoder _decoder;

    private readonly RequestResponse _alwaysListener;

    private MessageManager()
    {
        // Every frame uses protocol version 2, device address 0, reserved channel 0 and a ShortCRC
        // checksum. The decoder takes no options.
        _encoder = new ProtocolEncoder(new ProtocolEncoderOptions { ProtocolVersion = 0x2, DeviceAddress = 0x00, ReservedChannel = 0x00, ChecksumType = ChecksumType.ShortCRC});
        _decoder = new ProtocolDecoder();
    }

    public async Task<byte[]> Send(byte[] command, int timeoutInMs = 5000)
    {
        if (command is null)
        {
            return null;
        }

        byte[] encodedCommand = _encoder.Encode(command);
        await _semaphore.WaitAsync();
        try
        {
            byte[] rawResponse = await ManageMessage(command, encodedCommand, timeoutInMs);
            return _decoder.DecodePayload(rawResponse);
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public async Task<byte[]> Send(byte[] command, byte[] expectedCommand, int timeoutInMs = 5000)
    {
        if (command is null)
        {
            return null;
        }

        byte[] encodedCommand = _encoder.Encode(command);
        await _semaphore.WaitAsync();
        try
        {
            byte[] rawResponse = await ManageMessage(command, encodedCommand, expectedCommand, timeoutInMs);
            return _decoder.DecodePayload(rawResponse);
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public async Task<CommandResponse> SendWithGcid(CommandRequest command)
    {
        if (command is null)
        {
            return null;
        }

        byte[] encodedCommand = _encoder.EncodeWithGcid(command);
        await _semaphore.WaitAsync();
        try
        {
            byte[] rawResponse = await ManageGcidMessage(command, encodedCommand);
            return _decoder.DecodeGcidPayload(rawResponse);
        }
        finally
        {
            _semaphore.Release();
        }
    }

    /// <summary>
    /// The listener waits for a frame whose hex text contains a 00 byte followed by the raw
    /// command. Example: raw command {0x43,0x01} gives the filter "-00-43-01-".
    /// </summary>
    private async Task<byte[]> ManageMessage(byte[] rawCommand, byte[] encodedCommand, int timeoutInMs = 5000)
    {
        RequestResponse listener = new(MessageReceiver.Instance, $"Command_{BitConverter.ToString(rawCommand)}", timeoutInMs);
        return await listener.Send(encodedCommand, $"-00-{BitConverter.ToString(rawCommand)}-");
    }

    private async Task<byte[]> ManageMessage(byte[] rawCommand, byte[] encodedCommand, byte[] expectedCommand, int timeoutInMs)
    {
        RequestResponse listener = new(MessageReceiver.Instance, $"Command_{BitConverter.ToString(rawCommand)}", timeoutInMs);
        // A null expectedCommand means no filter, so the first notification starts the response.
        // Otherwise the expected bytes' hex text may appear anywhere in the frame.
        return await listener.Send(encodedCommand, expectedCommand == null ? null : BitConverter.ToString(expectedCommand));
    }

    /// <summary>
    /// No timeout is passed, so GCID exchanges always wait the RequestResponse default of 5000 ms.
    /// The filter is two 00 bytes before the command's complete command text.
    /// </summary>
    private async Task<byte[]> ManageGcidMessage(CommandRequest command, byte[] encodedMessageToSend)
    {
        RequestResponse listener = new(MessageReceiver.Instance, $"Command_{command.GetCompleteCommand()}");
        return await listener.Send(encodedMessageToSend, $"-00-00-{command.GetCompleteCommand()}-");
    }
}
