/*
 * Backs a popup that shows one loop's name, active or inactive status with its color, and whether
 * dimension editing is offered. Init must run before either command, because both use the loop it
 * stores. One command sends a tab change message for the loop and closes the popup; the other
 * navigates to the teach-in page with the loop attached.
 */
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Collections.Generic;

namespace QUAVOVIK.Barracuda.App.ViewModels.Viewer
{
    public class ViewerPageDetailsPopupViewModel : BleCommonBaseViewModel
    {
        private LoopData _loop;
        private string _popupTitle;
        private string _loopName;
        private string _loopStatus;
        private Color _loopStatusColor;
        private bool _showEditDimensionsButton;
        public ViewerPageDetailsPopupViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
        {
            EditConfigurationCommand = new Command(EditConfigurationCommandAction);
            EditDimensionsCommand = new Command(EditDimensionsCommandAction);
        }

        public string PopupTitle
        {
            get => _popupTitle;
            set => SetProperty(ref _popupTitle, value);
        }
        public string LoopName
        {
            get => _loopName;
            set => SetProperty(ref _loopName, value);
        }

        public string LoopStatus
        {
            get => _loopStatus;
            set => SetProperty(ref _loopStatus, value);
        }

        public Color LoopStatusColor
        {
            get => _loopStatusColor;
            set => SetProperty(ref _loopStatusColor, value);
        }

        public bool ShowEditDimensionsButton
        {
            get => _showEditDimensionsButton;
            set => SetProperty(ref _showEditDimensionsButton, value);
        }

        public Command EditConfigurationCommand { get; set; }
        public Command EditDimensionsCommand { get; set; }

        /// <summary>
        /// Sets the name before the title, because the title is built from LoopName; dimension
        /// editing is offered only for active loops.
        /// </summary>
        public void Init(LoopData loopData)
        {
            _loop = loopData;

            SetName(loopData.Identification);
            SetStatus(loopData.IsActive);

            ShowEditDimensionsButton = _loop.IsActive;

            PopupTitle = $"{LoopName} - {AppResources.VIEWER_PAGE_POPUP_LOOP_DETAILS}";
        }

        private void SetName(LoopIdentification loop)
        {
            // Loops other than the three known ones are shown with the literal "Unknown" instead
            // of a localized name.
            LoopName = loop switch
            {
                LoopIdentification.Loop1 => AppResources.LOOP_1_NAME,
                LoopIdentification.Loop2 => AppResources.LOOP_2_NAME,
                LoopIdentification.Loop3 => AppResources.LOOP_3_NAME,
                _ => "Unknown",
            };
        }

        /// <summary>
        /// The status text is always set; the color is looked up in the application resources only
        /// when an application is running, and otherwise keeps its previous value.
        /// </summary>
        private void SetStatus(bool isActive)
        {
            LoopStatus = isActive ? AppResources.LOOP_STATUS_ACTIVE : AppResources.LOOP_STATUS_INACTIVE;

            if (Application.Current == null) return;

            string colorKey = isActive ? "LoopActiveStatusColor" : "LoopInactiveStatusColor";

            // The cast throws if the resource under this key is not a Color.
            LoopStatusColor = (Color)Application.Current.Resources[colorKey];
        }

        private void EditConfigurationCommandAction()
        {
            WeakReferenceMessenger.Default.Send(new TabChangedMessage(_loop.Identification));
            PopupGenerator.Close(false);
        }

        /// <summary>
        /// Sends the teach-in page a flag saying it was opened from this popup, plus the whole
        /// LoopData; this popup is not closed here.
        /// </summary>
        private void EditDimensionsCommandAction()
        {
            _ = GoToPage("LoopTeachInPage",
                   new Dictionary<string, object>
                   {
                                { "FromViewerPopup", true },
                                { "SelectedLoop", _loop }
                   },
                   false);
        }
    }
}
