/*
 * Byte-sized teach-in loop kind: Static 0 or Walk 1.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum TeachInLoopType : byte
{
    Static = 0x00,

    Walk = 0x01
}
