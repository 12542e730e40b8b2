/*
 * Message from CommunityToolkit.Mvvm that carries a DumpProgressionData value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.Domain.Dump;

public class DumpProgressionMessage(DumpProgressionData value) : ValueChangedMessage<DumpProgressionData>(value)
{
}
