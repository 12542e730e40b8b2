/*
 * Enum with three list item action kinds: None, Action, Navigation.
 */
using System;

namespace QUAVOVIK.MAUI.GUI.CustomTools.Enums
{
    public enum EnumListItemActionType
    {
        None,
        Action,
        Navigation
    }
}
