namespace QUAVOVIK.MAUI.CommonItems.Notifications.UI.Models
{
    /// <summary>
    /// Class to describe a notification item action view model
    /// </summary>
    public class NotificationActionModel
    {
        /// <summary>
        /// Action to apply
        /// </summary>
        public NotificationActionType ActionType { get; set; }

        /// <summary>
        /// Text to display on the button
        /// </summary>
        public string? DisplayedText { get; set; }

        /// <summary>
        /// Image to display on button
        /// </summary>
        public string? Image { get; set; }
    }
}
