/*
 * Status codes read from the byte after the command in a boot-loader answer; Success has the value
 * 0.
 */
namespace QUAVOVIK.Communication.Protocol.BootLoader.Message;

public enum BootLoaderResponseStatus : byte
{
    Success
}
