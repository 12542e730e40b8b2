/*
 * Dump outcome flag with its records. Dump starts null, not empty.
 */
namespace QUAVOVIK.Barracuda.Domain.Dump;

public class DumpReport
{
    public bool Success { get; set; }
    public List<DumpData> Dump { get; set; }
}
