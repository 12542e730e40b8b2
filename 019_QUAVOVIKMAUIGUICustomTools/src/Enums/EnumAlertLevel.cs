namespace QUAVOVIK.MAUI.GUI.CustomTools.Enums
{
    public enum EnumAlertLevel
    {
        Info,
        Success,
        Warning,
        Error,
        Request,
        None
    }
}
