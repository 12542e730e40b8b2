/*
 * Starts the automatic kind of teach-in. Command fetching and writing and the teach-in sequence
 * itself are inherited from the base class, and this type only fixes the teach-in type to
 * automatic.
 */
using System.ComponentModel;
using QUAVOVIK.Teldabex.Dump;
using QUAVOVIK.Teldabex.Domain;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using MetroLog;
using INotifyPropertyChanged = System.ComponentModel.INotifyPropertyChanged;
using static QUAVOVIK.Teldabex.Logic.TeachIn.TeachInProcessorBase;
using QUAVOVIK.Teldabex.Logic.User;

namespace QUAVOVIK.Teldabex.Logic.TeachIn
{
    public class AutomaticTeachInProcessor : TeachInProcessorBase, IAutomaticTeachInProcessor
    {
        /// <summary>
        /// The fetcher and writer go to the base unchanged, and this class keeps no state of its
        /// own.
        /// </summary>
        public AutomaticTeachInProcessor(
            ICommandFetcher commandFetcher,
            ICommandWriter commandWriter)
            : base(
                commandFetcher,
                commandWriter
                )
        {
        }

        /// <summary>
        /// Calls the inherited overload with TeachInType.Auto and returns its task as is.
        /// </summary>
        public Task<TeachInStepReport> StartTeachIn() => StartTeachIn(TeachInType.Auto);
    }
}
