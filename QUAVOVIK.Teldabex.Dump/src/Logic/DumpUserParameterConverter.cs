/*
 * Rejects every user parameter with an ArgumentOutOfRangeException, so conversion to a command
 * type and parameter never returns a result.
 */
using System.Collections.Immutable;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Dump;

namespace QUAVOVIK.Teldabex.Dump.Logic;

public static class DumpUserParameterConverter
{
    public static (CommandType command, dynamic param) ConvertToCommandTypeUsage(UserParameter userParameter,
        string value)
    {
        // Reports the rejected parameter as the actual value, with no custom message; value is
        // never read.
        throw new ArgumentOutOfRangeException(nameof(userParameter), userParameter, default);
    }
}
