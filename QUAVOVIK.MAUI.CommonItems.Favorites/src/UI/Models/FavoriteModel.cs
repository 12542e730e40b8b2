/*
 * Display model for one favorite that pairs the domain Favorite with its name, creation details
 * and new flag, and builds localized creation texts.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;

internal class FavoriteModel
{
    public string Name { get; set; }
    public DateTime? CreationDate { get; set; }
    public string? CreatorName { get; set; }
    public bool IsNew { get; set; }

    public Favorite Favorite { get; set; }

    /// <summary>
    /// Null without a date. Otherwise the date, formatted dd/MM/yyyy HH:mm, fills the localized
    /// template.
    /// </summary>
    public string? CreatedDateTranslated => CreationDate.HasValue ? string.Format(CommonResources.FAVORITES_CREATED_ON, $"{CreationDate:dd/MM/yyyy HH:mm}") : null;

    /// <summary>
    /// Null when CreatorName is null.
    /// </summary>
    public string? CreatedByTranslated => CreatorName != null ? string.Format(CommonResources.FAVORITES_CREATED_BY, CreatorName ?? "") : null;
}
