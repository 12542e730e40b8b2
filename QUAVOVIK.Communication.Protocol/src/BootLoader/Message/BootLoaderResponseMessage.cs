/*
 * Decoded boot-loader answer. It holds the command echoed by the device and the status byte read
 * after it; the status is private and read through GetStatus.
 */
namespace QUAVOVIK.Communication.Protocol.BootLoader.Message;

public class BootLoaderResponseMessage
{
    private readonly BootLoaderResponseStatus _status;

    public BootLoaderResponseMessage(BootLoaderCommand command, BootLoaderResponseStatus status)
    {
        Command = command;
        _status = status;
    }

    public BootLoaderCommand Command { get; }

    public BootLoaderResponseStatus GetStatus() => _status;
}
