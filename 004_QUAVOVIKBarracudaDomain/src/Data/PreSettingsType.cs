namespace QUAVOVIK.Barracuda.Domain.Data;

public enum PreSettingsType : byte
{
    ResetLoop1 = 1,

    ResetLoop2 = 2,

    ResetLoop3 = 3
}
