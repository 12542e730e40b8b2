/*
 * Wraps apply-progress data in a toolkit value message; Apply sends it when applying throws.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.Domain;

public class ApplyFavoriteProgressMessage : ValueChangedMessage<ApplyFavoriteProgressionData>
{
    public ApplyFavoriteProgressMessage(ApplyFavoriteProgressionData value) : base(value)
    {
    }
}
