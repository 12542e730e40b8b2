/*
 * Progress of a dump operation, with counters, completion and failure flags and error texts.
 * DumpProgressionMessage wraps it in a CommunityToolkit ValueChangedMessage so it can travel
 * through the MVVM messenger.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.Dump.Domain
{
    public class DumpProgressionData
    {
        public int CurrentProcessing { get; set; }
        public int MaxToProcess { get; set; }
        public bool Completed { get; set; }
        public bool Failed { get; set; }

        /// <summary>
        /// No initializer, so this is null until a caller assigns a list.
        /// </summary>
        public List<string> Errors { get; set; }
    }

    public class DumpProgressionMessage : ValueChangedMessage<DumpProgressionData>
    {
        public DumpProgressionMessage(DumpProgressionData value) : base(value)
        {
        }
    }
}
