/*
 * Combinable bit flags: Output1 | Output3 is 5; zero, Unknown, means no bit.
 */
namespace QUAVOVIK.Barracuda.App.Models;

[Flags]
public enum TestInputResponseTypeListItem
{
    Unknown = 0,
    Output1 = 1 << 0, // 1
    Output2 = 1 << 1, // 2
    Output3 = 1 << 2  // 4
}
