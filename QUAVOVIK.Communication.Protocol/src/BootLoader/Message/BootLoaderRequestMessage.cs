/*
 * Request given to the boot-loader encoder, which writes only its command byte.
 */
namespace QUAVOVIK.Communication.Protocol.BootLoader.Message;

public class BootLoaderRequestMessage
{
    public BootLoaderCommand Command { get; set; }
}
