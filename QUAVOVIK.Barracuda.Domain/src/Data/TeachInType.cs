namespace QUAVOVIK.Barracuda.Domain.Data;

public enum TeachInType : byte
{
    /// <summary>
    /// Optional step
    /// </summary>
    Install = 1,

    /// <summary>
    /// Optional step
    /// </summary>
    Loop = 2,
    Area = Install,
    Dynamic = 3,
}
