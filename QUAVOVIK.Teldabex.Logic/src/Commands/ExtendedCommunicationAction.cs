/*
 * Tells whether a command may be read, written, or both.
 */
namespace QUAVOVIK.Teldabex.Logic.Commands;

public enum ExtendedCommunicationAction
{
	ReadWrite,
    ReadOnly,
    WriteOnly,
}
