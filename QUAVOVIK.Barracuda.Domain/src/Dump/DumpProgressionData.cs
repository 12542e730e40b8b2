/*
 * Progress counters and outcome flags for a dump run. Errors has no initializer, so it starts
 * null.
 */
namespace QUAVOVIK.Barracuda.Domain.Dump;

public class DumpProgressionData()
{
    public int CurrentProcessing { get; set; }
    public int MaxToProcess { get; set; }

    public bool Completed { get; set; }

    public bool Failed { get; set; }
    public List<string> Errors { get; set; }
}
