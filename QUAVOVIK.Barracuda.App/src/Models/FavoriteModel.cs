/*
 * Wraps a favorite with display fields and builds translated creation-date and creator captions
 * from common format strings.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;

namespace QUAVOVIK.Barracuda.App.Models
{
    public class FavoriteModel
    {
        public string Name { get; set; }
        public DateTime? CreationDate { get; set; }
        public string? CreatorName { get; set; }
        public bool IsNew { get; set; }
        public Favorite Favorite { get; set; }

        /// <summary>
        /// Null without a date. The custom format's "/" is the current culture's date separator, so
        /// it may not print as a slash.
        /// </summary>
        public string CreatedDateTranslated { get => CreationDate.HasValue ? string.Format(CommonResources.FAVORITES_CREATED_ON, $"{CreationDate:dd/MM/yyyy HH:mm}") : null; }
        /// <summary>
        /// Null when there is no creator name; otherwise the name fills the format string.
        /// </summary>
        public string CreatedByTranslated { get => CreatorName is not null ? string.Format(CommonResources.FAVORITES_CREATED_BY, CreatorName ?? "") : null; }
    }
}
