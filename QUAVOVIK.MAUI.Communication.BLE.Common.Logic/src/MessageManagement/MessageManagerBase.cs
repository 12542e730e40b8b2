/*
 * Gives each derived manager its own MessageReceiver instance, created in the constructor and
 * exposed read-only through the property.
 */
namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;

public abstract class MessageManagerBase
{
    private readonly MessageReceiver _messageReceiver;
    public MessageReceiver MessageReceiver
    {
        get
        {
            return _messageReceiver;
        }
    }

    protected MessageManagerBase()
    {
        _messageReceiver = new MessageReceiver();
    }
}
