/*
 * Extends the shared notification with a creation-time label that is relative (in minutes or
 * hours) within a day and an absolute date after that.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;

namespace QUAVOVIK.MAUI.CommonItems.Notifications.UI.Models
{
    /// <summary>
    /// Model class for notification item
    /// </summary>
    public class NotificationModel : Notification
    {
        /// <summary>
        /// Creation date of the notification
        /// </summary>
        public string CreatedAtFormatted
        {
            get
            {
                var timePast = DateTime.Now - CreatedAt;
                if (timePast.TotalMinutes < 60)
                {
                    // Casting truncates, so 59.9 minutes shows as 59.
                    var minutes = (int)timePast.TotalMinutes;
                    return string.Format(CommonResources.GENERAL_MINUTES_AGO, minutes);
                }
                if (timePast.TotalHours < 24)
                {
                    // Truncated as well, so 150 minutes reads as 2 hours.
                    var hours = (int)timePast.TotalHours;
                    return string.Format(CommonResources.GENERAL_HOURS_AGO, hours);
                }
                else
                {
                    // From 24 hours on, the localized date format replaces the relative text.
                    return CreatedAt.ToString(CommonResources.GENERAL_DATEFORMAT);
                }
            }

        }
    }
}
