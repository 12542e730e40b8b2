/*
 * Drives the detail card for one detection loop in the viewer. Init takes a LoopData and derives
 * the localized loop name, the detection type label, icon and color, and a dimensions string in
 * the user's units. It also picks which of two layouts is visible from whether the loop is active.
 * After that, loop detection messages from the messenger refresh only the icon to show whether
 * this loop currently detects something, and a tap opens a popup for the same loop. Init has to
 * run before messages arrive or the loop is tapped, since both read the stored loop.
 */
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.App.Views.Viewer;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Extractors;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Units;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Barracuda.App.ViewModels.Viewer
{
    public class ViewerPageLoopDetailsViewModel : BleCommonBaseViewModel
    {
        public ViewerPageLoopDetailsViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
        {
            LoopTappedCommand = new AsyncCommand(LoopTappedCommandAction);
            // Both layouts start visible; Init then makes exactly one of them visible.
            DetailsStackLayoutVisible = true;
            InactiveStackLayoutVisible = true;
            // The weak messenger holds this view model weakly, so the registration alone does not
            // keep it alive.
            WeakReferenceMessenger.Default.Register<LoopDetectionMessage>(this, (x, message) =>
            {
                LoopDetectionAction(message);
            });
        }

        /// <summary>
        /// Loop given to Init; read by the tap popup, by detection messages and by GetLoop.
        /// </summary>
        private LoopData _targetedLoop;

        private string _loopName;
        public string LoopName
        {
            get => _loopName;
            set => SetProperty(ref _loopName, value);
        }

        private string _detectionTypeName;
        public string DetectionTypeName
        {
            get => _detectionTypeName;
            set => SetProperty(ref _detectionTypeName, value);
        }

        private string _detectionTypeIcon;
        public string DetectionTypeIcon
        {
            get => _detectionTypeIcon;
            set => SetProperty(ref _detectionTypeIcon, value);
        }

        private string _detectionTypeLoopColor;
        public string DetectionTypeLoopColor
        {
            get => _detectionTypeLoopColor;
            set => SetProperty(ref _detectionTypeLoopColor, value);
        }

        private string _loopDimensions;
        public string LoopDimensions
        {
            get => _loopDimensions;
            set => SetProperty(ref _loopDimensions, value);
        }

        private bool _detailsStackLayoutVisible;
        public bool DetailsStackLayoutVisible
        {
            get => _detailsStackLayoutVisible;
            set => SetProperty(ref _detailsStackLayoutVisible, value);
        }

        private bool _inactiveStackLayoutVisible;
        public bool InactiveStackLayoutVisible
        {
            get => _inactiveStackLayoutVisible;
            set => SetProperty(ref _inactiveStackLayoutVisible, value);
        }

        public AsyncCommand LoopTappedCommand { get; set; }

        public void Init(LoopData loopData)
        {
            // A null argument leaves all earlier state unchanged, including both visibility flags.
            if (loopData is null) return;
            _targetedLoop = loopData;

            LoopName = GetLoopName(loopData.Identification);
            (string detectionTypeName, string detectionTypeIcon, string detectionTypeColor) = GetDetectionTypeInfo(loopData);
            DetectionTypeName = detectionTypeName;
            DetectionTypeIcon = detectionTypeIcon;
            DetectionTypeLoopColor = detectionTypeColor;
            LoopDimensions = GetLoopDimensions(loopData);
            DetailsStackLayoutVisible = loopData.IsActive;
            InactiveStackLayoutVisible = !loopData.IsActive;
        }

        public LoopData GetLoop()
        {
            return _targetedLoop;
        }

        private string GetLoopName(LoopIdentification identification)
        {
            // Identifications other than the three known loops get the fixed text Unknown, not a
            // localized resource.
            return identification switch
            {
                LoopIdentification.Loop1 => AppResources.LOOP_1_NAME,
                LoopIdentification.Loop2 => AppResources.LOOP_2_NAME,
                LoopIdentification.Loop3 => AppResources.LOOP_3_NAME,
                _ => "Unknown"
            };
        }

        private (string name, string icon, string loopColor) GetDetectionTypeInfo(LoopData loopData)
        {
            // Each known detection type yields its localized label plus the icon and color from
            // the shared extractors; any other type gives three nulls, which Init copies into the
            // bound properties.
            switch (loopData.DetectionType)
            {
                case LoopDetectionType.Motion:
                    return (
                        AppResources.LOOP_CONFIG_DETECTION_TYPE_MOTION,
                        DetectionTypeDataExtractor.GetIcon(LoopDetectionType.Motion),
                        LoopColorExtractor.GetStringColorFromDetectionType(LoopDetectionType.Motion)
                    );
                case LoopDetectionType.Presence:
                    return (
                        AppResources.LOOP_CONFIG_DETECTION_TYPE_PRESENCE,
                        DetectionTypeDataExtractor.GetIcon(LoopDetectionType.Presence),
                        LoopColorExtractor.GetStringColorFromDetectionType(LoopDetectionType.Presence)
                    );
                case LoopDetectionType.Protection:
                    return (
                        AppResources.LOOP_CONFIG_DETECTION_TYPE_PROTECTION,
                        DetectionTypeDataExtractor.GetIcon(LoopDetectionType.Protection),
                        LoopColorExtractor.GetStringColorFromDetectionType(LoopDetectionType.Protection)
                    );
                default:
                    return (null, null, null);
            }
        }

        private async Task LoopTappedCommandAction()
        {
            await PopupGenerator.Show(new ViewerPageDetailsPopup(_targetedLoop));
        }

        private void LoopDetectionAction(LoopDetectionMessage message)
        {
            if (message.Value is null) return;

            // Entries without a loop are dropped before matching. No entry for this loop counts as
            // no detection, while two entries for it make SingleOrDefault throw.
            bool detectionOnThisLoop = message.Value.Where(x => x.Loop is not null).SingleOrDefault(x => x.Loop == _targetedLoop.Identification)?.DetectionOnLoop ?? false;

            // The icon keeps the loop's detection type and only switches its detected state, so
            // the name, color and dimensions stay as Init set them.
            DetectionTypeIcon = DetectionTypeDataExtractor.GetIcon(_targetedLoop.DetectionType, detectionOnThisLoop);
        }

        private string GetLoopDimensions(LoopData loopData)
        {
            // Stored depth and width are metric and are converted for display; the unit suffix is
            // chosen separately from the user's units system.
            string depth = UnitsConverter.ConvertToString((decimal)loopData.Depth, UnitsSystem.Metric, UnitsSystem.Default, true);
            string width = UnitsConverter.ConvertToString((decimal)loopData.Width, UnitsSystem.Metric, UnitsSystem.Default, true);
            // For example, converted strings 2 and 1.5 with a metric user setting give 2 x 1.5
            // followed by the short meter label; any other setting gets the short inch label.
            return $"{depth} x {width} {(UnitsConverter.GetUserUnitsSystem() == UnitsSystem.Metric ? CommonResources.GENERAL_UNITS_METER_SHORT : CommonResources.GENERAL_UNITS_INCH_SHORT)}";
        }
    }
}
