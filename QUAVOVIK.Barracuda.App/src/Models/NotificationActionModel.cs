/*
 * Notification action entry: its type, optional displayed text and an image.
 */
using QUAVOVIK.Barracuda.App.Enums;

namespace QUAVOVIK.Barracuda.App.Models;

public class NotificationActionModel
{
    public NotificationActionType ActionType { get; set; }
    public string? DisplayedText { get; set; }
    public string Image { get; set; }
}
