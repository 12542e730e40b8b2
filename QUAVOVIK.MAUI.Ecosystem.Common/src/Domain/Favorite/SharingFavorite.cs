/*
 * Pairs one favorite id with a list of email strings.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;

public class SharingFavorite
{
    public long IdFavorite { get; set; }
    public List<string> Emails { get; set; }
}
