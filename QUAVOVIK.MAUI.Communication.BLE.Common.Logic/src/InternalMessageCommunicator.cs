/*
 * Adds nothing; it only makes MessageCommunicatorBase instantiable within this assembly.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic;

internal class InternalMessageCommunicator : MessageCommunicatorBase
{
}
