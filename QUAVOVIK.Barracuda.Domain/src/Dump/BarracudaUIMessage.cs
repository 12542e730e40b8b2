/*
 * ushort message codes; only READ_USER_PARAM_DATA is defined, with value 75.
 */
namespace QUAVOVIK.Barracuda.Domain.Dump;

public enum BarracudaUIMessage : ushort
{
    READ_USER_PARAM_DATA = 75
}
