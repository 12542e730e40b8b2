/*
 * Message carrying a TabType value, so screens can request a change of main tab.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.App.Models.Tabs
{
    public class ChangeToTabMessage : ValueChangedMessage<TabType>
    {
        public ChangeToTabMessage(TabType value) : base(value)
        {
        }
    }
}
