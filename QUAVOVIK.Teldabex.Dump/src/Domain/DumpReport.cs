/*
 * Outcome of fetching a dump: a success flag and the entries read.
 */
namespace QUAVOVIK.Teldabex.Dump.Domain
{
    public class DumpReport
    {
        public bool Success { get; set; }
        public List<DumpData> Dump { get; set; }
    }
}
