/*
 * Command codes written in the byte after the boot-loader header; AbortTransfer has the value 0.
 */
namespace QUAVOVIK.Communication.Protocol.BootLoader.Message;

public enum BootLoaderCommand : byte
{
    AbortTransfer
}
