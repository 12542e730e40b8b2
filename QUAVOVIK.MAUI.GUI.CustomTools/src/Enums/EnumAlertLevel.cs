namespace QUAVOVIK.MAUI.GUI.CustomTools.Enums
{
    public enum EnumAlertLevel
    {
        Info,
        Success,
        Warning,
        Error,
        Request,
        None,

        // Other spellings the callers use for the same levels
        Information = Info,
        Ok = Success,
        Critical = Error,
        Danger = Error,
        Question = Request,
        NORMAL = None
    }
}
