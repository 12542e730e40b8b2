/*
 * Messenger message that Import sends with true after adding a favorite locally.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.Domain;

internal class UpdateLocalFavoritesMessage : ValueChangedMessage<bool>
{
    public UpdateLocalFavoritesMessage(bool value) : base(value)
    {
    }
}
