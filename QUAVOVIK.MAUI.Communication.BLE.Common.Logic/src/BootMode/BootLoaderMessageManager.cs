/*
 * Sends boot-loader request messages over BLE and decodes their replies, one exchange at a time.
 * Each request is encoded with fixed options: protocol version 1 and ShortCRC. Then, under a
 * single-slot lock, a one-shot RequestResponse on the shared MessageReceiver.Instance sends it and
 * waits for the reply, which is decoded into a response message. A null message returns null.
 * Instance creates the singleton lazily.
 */
using System.Threading;
using System;
using System.Threading.Tasks;
using QUAVOVIK.Communication.Protocol.BootLoader;
using QUAVOVIK.Communication.Protocol.BootLoader.Message;
using QUAVOVIK.Communication.Protocol.Checksum;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.BootMode;

public class BootLoaderMessageManager : MessageManagerBase
{
    private static readonly Lazy<BootLoaderMessageManager> Lazy = new(() => new BootLoaderMessageManager());
    public static BootLoaderMessageManager Instance
    {
        get
        {
            return Lazy.Value;
        }
    }

    private readonly SemaphoreSlim _semaphore = new(1);

    private readonly BootLoaderProtocolEncoder _encoder;
    private readonly BootLoaderProtocolDecoder _decoder;

    private BootLoaderMessageManager()
    {
        BootLoaderProtocolOptions options = new BootLoaderProtocolOptions
            { ProtocolVersion = 0x1, ChecksumType = ChecksumType.ShortCRC };

        _encoder = new BootLoaderProtocolEncoder(options);
        _decoder = new BootLoaderProtocolDecoder(options);
    }

    public async Task<BootLoaderResponseMessage> Send(BootLoaderRequestMessage message, int timeoutInMs = 5000)
    {
        if (message is null)
        {
            return null;
        }

        byte[] encodedCommand = _encoder.Encode(message);
        await _semaphore.WaitAsync();
        try
        {
            byte[] rawResponse = await ManageMessage(message.Command, encodedCommand, timeoutInMs);
            return _decoder.DecodeMessage(rawResponse);
        }
        finally
        {
            _semaphore.Release();
        }
    }

    private async Task<byte[]> ManageMessage(BootLoaderCommand command, byte[] encodedCommand, int timeoutInMs = 5000)
    {
        RequestResponse listener = new(MessageReceiver.Instance, $"BootLoaderCommand_{command.ToString()}", timeoutInMs);
        // The listener ignores notifications until one contains the hex text "BE-AB-12-34-". The
        // listener name only labels log lines and error messages.
        return await listener.Send(encodedCommand, "BE-AB-12-34-");
    }
}
