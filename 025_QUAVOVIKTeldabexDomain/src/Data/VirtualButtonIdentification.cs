namespace QUAVOVIK.Teldabex.Domain.Data;

public enum VirtualButtonIdentification
{
    Unknown = 0,
    Button1 = 1,
    Button2 = 2,
    Button3 = 3,
    Button4 = 4
}
