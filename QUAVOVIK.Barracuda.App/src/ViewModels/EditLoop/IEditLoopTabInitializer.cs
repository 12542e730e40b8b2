using System.Collections.ObjectModel;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop;

public interface IEditLoopTabInitializer
{
    /// <summary>
    /// Gets the detection types asynchronously based on the provided loop.
    /// </summary>
    /// <param name="loop">The loop object containing the loop details.</param>
    /// <returns>An ObservableCollection of ListPickerItemModel representing the detection types.</returns>
    Task<ObservableCollection<ListPickerItemModel>> GetDetectionTypes(LoopIdentification loop);
    /// <summary>
    /// Gets the allowed target types for the given loop.
    /// This method checks the hardware capabilities of the device and may replace Fkt1 + Fkt2 with a fuzzy type (FktUnknow) depending on the device capabilities.
    /// </summary>
    /// <param name="loop">The loop for which to retrieve the target types.</param>
    /// <returns>
    /// A list of <see cref="LoopTargetType"/> representing the allowed target types for the loop.
    /// </returns>
    Task<List<LoopTargetType>> GetAvailableTargetTypes(LoopIdentification loop);
    /// <summary>
    /// Get the possible target types according to loop configuration.
    /// </summary>
    Task<ObservableCollection<ListPickerItemModel>> GetTargetTypes(LoopIdentification loop);
    /// <summary>
    /// Gets a list of output logic options based on the specified loop.
    /// </summary>
    /// <param name="loop">The loop for which to retrieve output logic.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of output logic options.</returns>
    Task<List<ListPickerItemModel>> GetOutputLogic(LoopIdentification loop);
    /// <summary>
    /// Gets the output controls for the specified loop asynchronously.
    /// </summary>
    /// <param name="loop">The loop for which to retrieve the output controls.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of output controls.</returns>
    Task<List<ListPickerItemModel>> GetOutputControls(LoopIdentification loop);
    /// <summary>
    /// Retrieves the direction types for the specified loop.
    /// </summary>
    /// <param name="loop">The loop for which to retrieve the direction types.</param>
    /// <returns>A list of direction types.</returns>
    List<ListPickerItemModel> GetDirectionTypes(LoopIdentification loop);
    /// <summary>
    /// Gets the list of park modes asynchronously.
    /// </summary>
    /// <param name="loop">The loop identification.</param>
    /// <returns>A task representing the asynchronous operation containing a list of park mode items.</returns>
    Task<List<ListPickerItemModel>> GetParkModes(LoopIdentification loop);
    /// <summary>
    /// Gets the maximum stop times for a motion loop.
    /// </summary>
    /// <param name="loop">The loop identification.</param>
    /// <returns>A list of ListPickerItemModel representing the maximum stop times.</returns>
    Task<List<ListPickerItemModel>> GetMotionMaxStopTimes(LoopIdentification loop);
    /// <summary>
    /// Gets the minimum presence times for a given loop.
    /// </summary>
    /// <param name="loop">The loop identification.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of minimum presence times.</returns>
    Task<List<ListPickerItemModel>> GetPresenceMinPresenceTimes(LoopIdentification loop);
    /// <summary>
    /// Gets the maximum presence times for a given loop.
    /// </summary>
    /// <param name="loop">The loop identification.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of maximum presence times.</returns>
    Task<List<ListPickerItemModel>> GetPresenceMaxPresenceTimes(LoopIdentification loop);
    /// <summary>
    /// Gets the presence direction types for the specified loop.
    /// </summary>
    /// <param name="loop">The loop identification.</param>
    /// <returns>A list of ListPickerItemModel representing the presence direction types.</returns>
    List<ListPickerItemModel> GetPresenceDirectionTypes(LoopIdentification loop);
    /// <summary>
    /// Gets the protection sensitivity levels for a given loop.
    /// </summary>
    /// <param name="loop">The loop identification.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of ListPickerItemModel objects representing the protection sensitivity levels.</returns>
    Task<List<ListPickerItemModel>> GetProtectionProtectiveSensitivity(LoopIdentification loop);
    /// <summary>
    /// Gets the maximum protection times for a given loop.
    /// </summary>
    /// <param name="loop">The loop identification.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of ListPickerItemModel objects representing the maximum protection times.</returns>
    Task<List<ListPickerItemModel>> GetProtectionMaxProtectionTimes(LoopIdentification loop);
    /// <summary>
    /// Gets the test input modes.
    /// </summary>
    /// <returns>A task representing the asynchronous operation. The task result contains a list of test input modes.</returns>
    Task<List<ListPickerItemModel>> GetTestInputModes();
    /// <summary>
    /// Gets the test input responses.
    /// </summary>
    /// <returns>A task representing the asynchronous operation. The task result contains a list of test input responses.</returns>
    Task<List<ListPickerItemModel>> GetTestInputResponses();
    /// <summary>
    /// Gets the test input logics.
    /// </summary>
    /// <returns>A task representing the asynchronous operation. The task result contains a list of test input logics.</returns>
    Task<List<ListPickerItemModel>> GetTestInputLogics();
    /// <summary>
    /// Gets the test background adaptations.
    /// </summary>
    /// <returns>A task representing the asynchronous operation. The task result contains a list of test background adaptations.</returns>
    Task<List<ListPickerItemModel>> GetTestBackgroundAdaptations();
    /// <summary>
    /// Gets the boom filter immunities.
    /// </summary>
    /// <returns>A task representing the asynchronous operation. The task result contains a list of boom filter immunities.</returns>
    Task<List<ListPickerItemModel>> GetBoomFilterImmunities();
    /// <summary>
    /// Gets the anti-masking options.
    /// </summary>
    /// <returns>A task representing the asynchronous operation. The task result contains a list of anti-masking options.</returns>
    Task<List<ListPickerItemModel>> GetAntiMasking();
}
