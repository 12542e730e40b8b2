/*
 * Pairs a photo picker action type with the text displayed for it.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;

namespace QUAVOVIK.Barracuda.App.Models;

public class PhotoPickerActionModel
{
    public PhotoPickerActionType ActionType { get; set; }
    public string DisplayedText { get; set; }
}
