/*
 * Two-value selection enum: None or Single, with no multiple-selection value.
 */
using System;

namespace QUAVOVIK.MAUI.GUI.CustomTools.Enums
{
    public enum EnumSelectionMode
    {
        None,
        Single
    }
}
