/*
 * Unknown is 0 and buttons are numbered 1 to 4; Button_1 to Button_4 equal Button1 to Button4.
 */
namespace QUAVOVIK.Teldabex.Domain.Data;

public enum VirtualButtonIdentification
{
    Unknown = 0,
    Button1 = 1,
    Button2 = 2,
    Button3 = 3,
    Button4 = 4,
    Button_1 = Button1,
    Button_2 = Button2,
    Button_3 = Button3,
    Button_4 = Button4,
}
