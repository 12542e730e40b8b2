/*
 * Code-behind for a diagnostic report page. It fills entry fields, labels and result texts from a
 * storage object and from a view model that it creates itself. The constructor picks the
 * diagnostic data, builds the view model over the storage, and then shows or hides the automation
 * and sensor sections based on the diagnostic type, the work-unit flag and the view model's
 * visibility flags. Entries write back to storage through error-dialog callbacks, and the back
 * button asks for confirmation while storage reports pending changes.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Tools.Utilities.PopUps;
using QUAVOVIK.MAUI.Tools.Utilities.Storage;
using QUAVOVIK.MAUI.UI.Controls.UI.Controls;
using System.Linq;
using System;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.UI.Controls.UI.Views.ViewUtilities;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels.Subcomponents;
using QUAVOVIK.MAUI.CommonItems.Common.Interfaces;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.DataClasses;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.CommonItems.Settings.UI.Views.Subcomponent;
using QUAVOVIK.MAUI.Tools.Core.DataClasses;
using QUAVOVIK.MAUI.CommonItems.DataClasses;
using QUAVOVIK.MAUI.Tools.Utilities;
namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

public partial class DiagnosticReportPage : ContentPage
{
	private IConfigurationProvider _configurationProvider;
	private IDiagnosticReportPageAccessibility _diagAccessibility;
	private IDiagnosticReportPageCaller _diagCaller;
	/// <summary>
	/// Typed view of BindingContext. It stays null until the constructor assigns the view model, so
	/// setup steps that run earlier must check it, as setupLocationEntry does.
	/// </summary>
	private DiagnosticReportViewModel _viewModel => BindingContext as DiagnosticReportViewModel;
	/// <summary>
	/// The string holders are created per page instance. The constructor overwrites some of their
	/// texts with formatted results, so those changes stay inside this page.
	/// </summary>
	private DiagnosticReportPageStrings _diagStrings = new();
	private DiagnosticInternetReportPageStrings _diagInternetStrings = new();
	private DiagnosticRFIDReportPageStrings _diagRFIDStrings = new();
	private DiagnosticSensorReportPageStrings _diagSensorStrings = new();
	private DiagnosticSensorReportPageAccessibility _diagSensorAccessibility = new();
	public DiagnosticReportPage(IConfigurationProvider configurationProvider, IDiagnosticReportPageAccessibility diagAccessibility,
		IDiagnosticReportPageCaller diagCaller, IDiagnosticSensorsReportTest sensorsDiagReport)
	{
		_configurationProvider = configurationProvider;
		_diagAccessibility = diagAccessibility;
		_diagCaller = diagCaller;

		// This must run first, because every setup call below writes to controls declared in the
		// XAML.
		InitializeComponent();

		// Sets the localized texts of every section; OnNavigatedTo calls it again on each
		// navigation to the page.
		UpdateCultureInformation();

		//Location
		setupLocationEntry();
		//FacilityName
		setupFacilityNameEntry();
		//pallet ID
		setupPalletIDEntry();
		//person initials
		setupPersonInitialsEntry();
		//DiagType
		setupDiagnosticTypePicker();
		SensorEntry.EntryFocusChanged += SensorEntry_EntryFocusChanged;
		//Automation Information
		titleAutomationInformationLabelView.Text = _diagStrings.DIAG_AUTOMATION_INFORMATION;
		//Automation Ability
		titleAbilityLabelView.Text = _diagStrings.DIAG_ABILITY;
		//Automation Duration
		titleDurationLabel.Text = _diagStrings.DIAG_DURATION;

		locationTextEntryComponents.EntryMaxLengthReached += LocationTextEntryCustomComponents_EntryMaxLengthReached;
		setupFacilityName.EntryMaxLengthReached += FacilityNameEntryComponents_EntryMaxLengthReached;
		setupPallet.EntryMaxLengthReached += PalletIDEntryComponents_EntryMaxLengthReached;
		setupPersonInitials.EntryMaxLengthReached += PersonInitialsEntryComponents_EntryMaxLengthReached;
		//Rct Location
		rctLocationObject = new RctLocation();

		//data storage
		storage = new DbDiagnosticDataStorage();

		// When the caller has diagnostic data, storage works on a new InternalData built from it.
		// Otherwise a new record is assembled from the caller's type and receipt data and from
		// values storage already holds.
		if (_diagCaller.DiagnosticsDataClass is not null)
		{
			var diagnosticDataTemp = new DiagnosticsData.InternalData(_diagCaller.DiagnosticsDataClass);
			storage.DiagnosticDataClass = diagnosticDataTemp;
		}
		else
		{
			// The default receipt data is empty. When the caller has issue numbers, only the first
			// and last issue numbers are copied over.
			var shipAcceptanceData = new GIIssues();
			if (_diagCaller.IssueNumbersHasValue)
			{
				var giIssueTemp = new GIIssues();
				giIssueTemp.FirstIssueNumber = _diagCaller.ShipAcceptanceData.FirstIssueNumber;
				giIssueTemp.LastIssueNumber = _diagCaller.ShipAcceptanceData.LastIssueNumber;
				shipAcceptanceData = giIssueTemp;
			}
			var diagnosticDataTemp = new DiagnosticsData.InternalData();
			diagnosticDataTemp.Type = _diagCaller.DiagnosticsType;
			diagnosticDataTemp.ReceiptData = shipAcceptanceData;
			// Pallet, location and facility come from the storage object's own values at this
			// point, not from the caller.
			diagnosticDataTemp.PalleteID = storage.PalletId;
			diagnosticDataTemp.Location = storage.LocationId;
			diagnosticDataTemp.FacilityName = storage.FacilityName;
			storage.DiagnosticDataClass = diagnosticDataTemp;
		}

		// This is subscribed after the diagnostic data is assigned, so that assignment does not
		// reach OnDiagnosticChanged through this handler.
		storage.DiagnosticChanged += OnDiagnosticChanged;
		// MadeChangeOnPal is the flag OnBackButtonPressed checks before prompting; it starts
		// false, so no prompt appears until something sets it.
		storage.MadeChangeOnPal = false;
		storage.IsInitialLoadOfData = true;

		// The caller's WorkUnit goes to both storage and the view model. Later it selects the
		// consigned-out title and the read-only entries.
		storage.WorkUnit = _diagCaller.ShipAcceptanceData.WorkUnit;

		// From this point _viewModel is not null. The string-named bindings made in
		// setupLocationEntry now resolve against this view model.
		BindingContext = new DiagnosticReportViewModel(storage, _configurationProvider, _diagCaller.ShipAcceptanceData.WorkUnit, sensorsDiagReport);
		// A null DiagnosticsDataClass counts as not live mode. Outside live mode the automation
		// sections are hidden and the view model loads its data at once. In live mode they stay
		// and are configured by SetVisibleElementsBasedOnPermission at the end.
		if (_diagCaller.DiagnosticsDataClass?.Type != DiagnosticTypes.LiveMode)
		{
			titleAutomationInformationLabelView.IsVisible = false;
			abilityView.IsVisible = false;
			durationView.IsVisible = false;
			_viewModel.LoadData();
		}

		// The formatted text replaces the template in _diagStrings. setVisibilityAbilityPickerPage
		// later reuses it as the picker title.
		_diagStrings.DIAG_SENSOR_LABEL = string.Format(_diagStrings.DIAG_SENSOR_LABEL, _viewModel.SensorDiagSelectedText);

		labelSensor.Text = _diagStrings.DIAG_SENSOR_LABEL;

		// OnViewModelPropertyChanged acts only on a property named BindingContext; changes raised
		// before this line are not seen.
		_viewModel.PropertyChanged += OnViewModelPropertyChanged;

		// The same minimum pass count fills both format arguments of this message.
		_diagSensorStrings.DIAG_SENSOR_CONSISTENCY_DETECTED_ONE_READ_NOT_PASSED = string.Format(
			_diagSensorStrings.DIAG_SENSOR_CONSISTENCY_DETECTED_ONE_READ_NOT_PASSED, _viewModel.MinSensorConsistencySuccessPass, _viewModel.MinSensorConsistencySuccessPass);

		//Sensor Response
		if (storage.SensorResponseResult == DiagnosticsData.DiagnosticsTestResult.Pass)
		{
			// A passed sensor response sets the result text, the Pass element state and the
			// ability label together.
			resultSensor.Text = _diagStrings.DIAG_RESULT_PASS;
			AutomationAbilityEntryComponents.SetResultElementType(ResultElementTypes.Pass);
			labelAbilityResult.Text = _diagStrings.DIAG_ABILITY_SENSOR_RESPONSE;
		}
		else if (storage.SensorResponseResult == DiagnosticsData.DiagnosticsTestResult.Fail)
		{
			resultSensor.Text = _diagStrings.DIAG_RESULT_FAIL;
			AutomationAbilityEntryComponents.SetResultElementType(ResultElementTypes.Fail);
			labelAbilityResult.Text = _diagSensorStrings.DIAG_FAILED_SENSOR_RESPONSE_TEXT;
		}
		else
		{
			// Any result other than Pass or Fail shows the not-selected texts with element type
			// NA.
			resultSensor.Text = _diagSensorStrings.DIAG_SENSOR_NOTSELECTED;
			AutomationAbilityEntryComponents.ResultElementType = ResultElementTypes.NA;
			labelAbilityResult.Text = _diagStrings.DIAG_SENSOR_NOTSELECTED;
		}

		// Storage property changes are handled from here on; the assignments made earlier in the
		// constructor do not reach onStoragePropertyChanged.
		storage.PropertyChanged += onStoragePropertyChanged;

		UpdateDiagnosticIssueNumber();

		//picker page
		pickerPage.DeleteText = _diagStrings.DIAG_RESET;
		pickerPage.IsSelectText = _diagStrings.DIAG_IS_SELECT;

		// The picker gets the issue-number pick list from the diagnostic result, passed through
		// storage's PickListCopyFromStorage, and shows the description of the current checking
		// type.
		pickerPage.ListToSelect = storage.PickListCopyFromStorage(storage.DiagnosticGIResult.GIIssueNumbers.PickListCopy());
		pickerPage.CurrentSelected = storage.DiagnosticChecking.Type.GetDescription();

		// The reset, CIO and swap buttons of the picker are handled in the event region. They
		// change storage's swap setting and the reset and picker texts.
		pickerPage.ResetButtonClicked += OnPickerPageResetButtonClicked;  //event call back function
		pickerPage.CioclicClicked += OnPickerPageCioButtonClicked;
		pickerPage.SwapComponentsClicked += OnPickerPageSwapComponentsButtonClicked;
		// Live mode configures every section from the permission flags and ends setup there.
		// Otherwise a work unit makes the header entries read-only. When both apply, live mode
		// takes precedence.
		if (_diagCaller.DiagnosticsDataClass?.Type == DiagnosticTypes.LiveMode)
		{
			SetVisibleElementsBasedOnPermission();
			return;
		}
		if (_diagCaller.ShipAcceptanceData.WorkUnit)
		{
			setVisibleExitElementsForPartsConsignedOut();
			return;
		}
	}

	/// <summary>
	/// Locks the facility, pallet and initials entries and shows the stored values in them; the
	/// location entry stays editable.
	/// </summary>
	private void setVisibleExitElementsForPartsConsignedOut()
	{
		setEntryComponentAsReadOnly(setupFacilityName);
		setEntryComponentAsReadOnly(setupPallet);
		setEntryComponentAsReadOnly(setupPersonInitials);
		setupFacilityName.Text = storage.FacilityName;
		setupPallet.Text = storage.PalletId;
		setupPersonInitials.Text = storage.PersonInitials;
	}

	/// <summary>
	/// The entry is set read-only, given dimmed text and disabled, so it shows its value but takes
	/// no input.
	/// </summary>
	private void setEntryComponentAsReadOnly(EntryComponents entryComponent)
	{
		entryComponent.IsReadOnly = true;
		entryComponent.TextColorField = ColorsGUI.CyclicCounterDimmed();
		entryComponent.IsEnabled = false;
	}

	/// <summary>
	/// Live-mode setup. It copies the stored header values and the view model's location into the
	/// entries, then configures each section. Every section method with a flag in
	/// SensorDiagnosticFieldsVisibility either shows its view, sets its labels and binds its
	/// accessibility hint, or hides the view. The automation information, duration and sensor
	/// response sections have no flag and are always configured.
	/// </summary>
	private void SetVisibleElementsBasedOnPermission()
	{
		setupFacilityName.Text = storage.FacilityName;
		setupPallet.Text = storage.PalletId;
		setupPersonInitials.Text = storage.PersonInitials;
		locationTextEntryComponents.Text = _viewModel.Location;
		setVisibilityAutomationInformation();
		setVisibilityAbilityPickerPage();
		setVisibilityAbilityDuration();
		setVisibilityAbilitySensorResponse();
		setVisibilityAbilitySensorConsistency();
		setVisibilityAbilitySensorAccuracy();
		setVisibilityAbilityHumidity();
		setVisibilityAbilityTemperature();
		setVisibilityAbilityPressure();
		setVisibilityAbilityLightResistance();
		setVisibilityAbilityWindDirection();
		setVisibilityAbilityWindVelocity();
		setVisibilitySectionSensorCorrelation();
		setVisibilityAbilitySensorCorrelationSensorResponse();
		setVisibilityAbilityQualitySensorCorrelationMagnitude();
		setVisibilityAbilityAccuracySensorCorrelationOverall();
		setVisibilityLabelAbilityAccuracySensorCorrelationOverall();
		setVisibilityAbilitySensorCorrelationHumidity();
		setVisibilityAbilitySensorCorrelationTemperature();
		setVisibilityAbilitySensorCorrelationPressure();
		setVisibilityAbilitySensorCorrelationLightResistance();
		setVisibilityAbilitySensorCorrelationWindDirection();
		setVisibilityAbilitySensorCorrelationWindVelocity();
	}

	/// <summary>
	/// Like the other correlation rows, this one is shown with its label and hint when its flag is
	/// set, and hidden otherwise.
	/// </summary>
	private void setVisibilityAbilitySensorCorrelationWindVelocity()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.WindVelocityCorrelationVisibility)
		{
			sensorCorrelationWindVelocityView.IsVisible = true;
			AbilitySensorCorrelationWindVelocityEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_WINDVELOCITY_TEXT;
			AbilitySensorCorrelationWindVelocityEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_WINDVELOCITY_TEXT;

			sensorCorrelationWindVelocityView.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewCorrelationWindVelocity),
				source: _diagAccessibility);
			return;
		}
		sensorCorrelationWindVelocityView.IsVisible = false;
	}

	private void setVisibilityAbilitySensorCorrelationWindDirection()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.WindVelocityCorrelationVisibility)
		{
			sensorCorrelationWindDirectionView.IsVisible = true;
			AbilitySensorCorrelationWindDirectionEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_WINDDIRECTION_TEXT;
			AbilitySensorCorrelationWindDirectionEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_WINDDIRECTION_TEXT;

			sensorCorrelationWindDirectionView.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewCorrelationWindDirection),
				source: _diagAccessibility);
			return;
		}
		sensorCorrelationWindDirectionView.IsVisible = false;
	}

	private void setVisibilityAbilitySensorCorrelationLightResistance()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.LightResistanceCorrelationVisibility)
		{
			sensorCorrelationLightResistanceView.IsVisible = true;
			AbilitySensorCorrelationLightResistanceEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_LIGHT_RESISTANCE_TEXT;
			AbilitySensorCorrelationLightResistanceEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_LIGHT_RESISTANCE_TEXT;

			sensorCorrelationLightResistanceView.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewCorrelationLightResistance),
				source: _diagAccessibility);
			return;
		}
		sensorCorrelationLightResistanceView.IsVisible = false;
	}

	private void setVisibilityAbilitySensorCorrelationPressure()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.PressureCorrelationVisibility)
		{
			sensorCorrelationPressureView.IsVisible = true;
			AbilitySensorCorrelationPressureEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_PRESSURE_TEXT;
			AbilitySensorCorrelationPressureEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_PRESSURE_TEXT;

			// Bind sets AccessibilityHintProperty from the named property of _diagAccessibility.
			// The name comes from nameof, so renaming the interface member carries over here.
			sensorCorrelationPressureView.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewCorrelationPressure),
				source: _diagAccessibility);
			return;
		}
		sensorCorrelationPressureView.IsVisible = false;
	}

	private void setVisibilityAbilitySensorCorrelationTemperature()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.TemperatureCorrelationVisibility)
		{
			sensorCorrelationTemperatureView.IsVisible = true;
			AbilitySensorCorrelationTemperatureEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_TEMPERATURE_TEXT;
			AbilitySensorCorrelationTemperatureEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_TEMPERATURE_TEXT;

			sensorCorrelationTemperatureView.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewCorrelationTemperature),
				source: _diagAccessibility);
			return;
		}
		sensorCorrelationTemperatureView.IsVisible = false;
	}

	private void setVisibilityAbilitySensorCorrelationHumidity()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.HumidityCorrelationVisibility)
		{
			sensorCorrelationHumidityView.IsVisible = true;
			AbilitySensorHumidityEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_HUMIDITY_TEXT;
			AbilitySensorCorrelationHumidityEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_HUMIDITY_TEXT;

			sensorCorrelationHumidityView.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewCorrelationHumidity),
				source: _diagAccessibility);
			return;
		}
		sensorCorrelationHumidityView.IsVisible = false;
	}

	/// <summary>
	/// The overall accuracy title follows the magnitude correlation flag, as do the magnitude
	/// quality, overall accuracy and correlation sensor response views.
	/// </summary>
	private void setVisibilityLabelAbilityAccuracySensorCorrelationOverall()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.MagnitudeCorrelationVisibility)
		{
			titleAccuracyOverallSensorCorrelationLabelView.IsVisible = true;
			titleAccuracyOverallSensorCorrelationLabelView.Text = _diagSensorStrings.DIAG_SENSOR_ACCURACY_TEXT;
			return;
		}
		titleAccuracyOverallSensorCorrelationLabelView.IsVisible = false;
	}

	private void setVisibilityAbilityAccuracySensorCorrelationOverall()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.MagnitudeCorrelationVisibility)
		{
			sensorCorrelationOverallAccuracyView.IsVisible = true;
			AbilitySensorCorrelationOverallAccuracyEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_ACCURACY_TEXT;

			sensorCorrelationOverallAccuracyView.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewCorrelationOverall),
				source: _diagAccessibility);

			return;
		}
		sensorCorrelationOverallAccuracyView.IsVisible = false;
	}

	private void setVisibilityAbilityQualitySensorCorrelationMagnitude()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.MagnitudeCorrelationVisibility)
		{
			sensorCorrelationMagnitudeQualityView.IsVisible = true;
			AbilitySensorCorrelationMagnitudeQualityEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_QUALITY_TEXT;
			AbilitySensorCorrelationMagnitudeQualityEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_QUALITY_TEXT;

			sensorCorrelationMagnitudeQualityView.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewCorrelationMagnitude),
				source: _diagAccessibility);

			return;
		}
		sensorCorrelationMagnitudeQualityView.IsVisible = false;
	}

	/// <summary>
	/// This hint is bound to _diagSensorAccessibility, the page's own
	/// DiagnosticSensorReportPageAccessibility, rather than to the injected accessibility object.
	/// </summary>
	private void setVisibilityAbilitySensorCorrelationSensorResponse()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.MagnitudeCorrelationVisibility)
		{
			AbilitySensorCorrelationSensorResponsePickerPage.IsVisible = true;
			AbilitySensorCorrelationSensorResponsePickerPage.Text = _diagSensorStrings.DIAG_SENSOR_RESPONSE_TEXT;

			AbilitySensorCorrelationSensorResponsePickerPage.Bind<EntryPopupComponents, string, string>(
				EntryPopupComponents.AccessibilityHintProperty,
				nameof(IDiagSensorAccessibility.ViewPickerPageCorrelationSensorResponse),
				source: _diagSensorAccessibility);
			return;
		}
		AbilitySensorCorrelationSensorResponsePickerPage.IsVisible = false;
	}

	/// <summary>
	/// Each ability row carries three labels: the measure, its accuracy and its quality.
	/// </summary>
	private void setVisibilityAbilityPressure()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.PressureVisibility)
		{
			AutomationAbilityEntryComponentsPressure.IsVisible = true;
			AutomationAbilityEntryComponentsPressure.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_PRESSURE_TEXT;
			AutomationAbilityEntryComponentsPressure.TextOfAccuracyLabel = _diagSensorStrings.DIAG_SENSOR_ACCURACY_TEXT;
			AutomationAbilityEntryComponentsPressure.TextOfQualityLabel = _diagSensorStrings.DIAG_SENSOR_QUALITY_TEXT;

			AutomationAbilityEntryComponentsPressure.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewAbilityPressure),
				source: _diagAccessibility);
			return;
		}
		AutomationAbilityEntryComponentsPressure.IsVisible = false;
	}

	private void setVisibilityAbilityLightResistance()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.LightResistanceVisibility)
		{
			AutomationAbilityEntryComponentsLight.IsVisible = true;
			AutomationAbilityEntryComponentsLight.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_LIGHT_RESISTANCE_TEXT;
			AutomationAbilityEntryComponentsLight.TextOfAccuracyLabel = _diagSensorStrings.DIAG_SENSOR_ACCURACY_TEXT;
			AutomationAbilityEntryComponentsLight.TextOfQualityLabel = _diagSensorStrings.DIAG_SENSOR_QUALITY_TEXT;

			AutomationAbilityEntryComponentsLight.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewAbilityLightResistance),
				source: _diagAccessibility);
			return;
		}
		AutomationAbilityEntryComponentsLight.IsVisible = false;
	}

	private void setVisibilityAbilityWindDirection()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.WindVelocityVisibility)
		{
			AutomationAbilityEntryComponentsWindDirection.IsVisible = true;
			AutomationAbilityEntryComponentsWindDirection.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_WINDDIRECTION_TEXT;
			AutomationAbilityEntryComponentsWindDirection.TextOfAccuracyLabel = _diagSensorStrings.DIAG_SENSOR_ACCURACY_TEXT;
			AutomationAbilityEntryComponentsWindDirection.TextOfQualityLabel = _diagSensorStrings.DIAG_SENSOR_QUALITY_TEXT;

			AutomationAbilityEntryComponentsWindDirection.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewAbilityWindDirection),
				source: _diagAccessibility);
			return;
		}
		AutomationAbilityEntryComponentsWindDirection.IsVisible = false;
	}

	private void setVisibilityAbilityWindVelocity()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.WindVelocityVisibility)
		{
			AutomationAbilityEntryComponentsWindVelocity.IsVisible = true;
			AutomationAbilityEntryComponentsWindVelocity.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_WINDVELOCITY_TEXT;
			AutomationAbilityEntryComponentsWindVelocity.TextOfAccuracyLabel = _diagSensorStrings.DIAG_SENSOR_ACCURACY_TEXT;
			AutomationAbilityEntryComponentsWindVelocity.TextOfQualityLabel = _diagSensorStrings.DIAG_SENSOR_QUALITY_TEXT;

			AutomationAbilityEntryComponentsWindVelocity.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewAbilityWindVelocity),
				source: _diagAccessibility);
			return;
		}
		AutomationAbilityEntryComponentsWindVelocity.IsVisible = false;
	}

	private void setVisibilityAbilityTemperature()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.TemperatureVisibility)
		{
			AutomationAbilityEntryComponentsTemperature.IsVisible = true;
			AutomationAbilityEntryComponentsTemperature.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_TEMPERATURE_TEXT;
			AutomationAbilityEntryComponentsTemperature.TextOfAccuracyLabel = _diagSensorStrings.DIAG_SENSOR_ACCURACY_TEXT;
			AutomationAbilityEntryComponentsTemperature.TextOfQualityLabel = _diagSensorStrings.DIAG_SENSOR_QUALITY_TEXT;

			AutomationAbilityEntryComponentsTemperature.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewAbilityTemperature),
				source: _diagAccessibility);
			return;
		}
		AutomationAbilityEntryComponentsTemperature.IsVisible = false;
	}

	private void setVisibilityAbilityHumidity()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.HumidityVisibility)
		{
			AutomationAbilityEntryComponentsHumidity.IsVisible = true;
			AutomationAbilityEntryComponentsHumidity.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_HUMIDITY_TEXT;
			AutomationAbilityEntryComponentsHumidity.TextOfAccuracyLabel = _diagSensorStrings.DIAG_SENSOR_ACCURACY_TEXT;
			AutomationAbilityEntryComponentsHumidity.TextOfQualityLabel = _diagSensorStrings.DIAG_SENSOR_QUALITY_TEXT;
			AutomationAbilityEntryComponentsHumidity.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_HUMIDITY_TEXT;

			AutomationAbilityEntryComponentsHumidity.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewAbilityHumidity),
				source: _diagAccessibility);
			return;
		}
		AutomationAbilityEntryComponentsHumidity.IsVisible = false;
	}

	/// <summary>
	/// The label is upper-cased here, while updateDiagnosticSensorStrings puts the same text
	/// unchanged on labelReadConsitency.
	/// </summary>
	private void setVisibilityAbilitySensorConsistency()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.ConsistencyVisibility)
		{
			sensorConsistencyView.IsVisible = true;
			AutomationAbilityConsistencyEntryComponents.TextOfLabel =
				_diagSensorStrings.DIAG_SENSOR_CONSISTENCY_DETECTED.ToUpper();

			sensorConsistencyView.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewConsistency),
				source: _diagAccessibility);
			return;
		}
		sensorConsistencyView.IsVisible = false;
	}

	private void setVisibilityAbilitySensorAccuracy()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.AccuracyVisibility)
		{
			AutomationAbilityAccuracyEntryComponents.IsVisible = true;
			AutomationAbilityAccuracyEntryComponents.TextOfLabel = _diagSensorStrings.DIAG_SENSOR_ACCURACY_TEXT;

			AutomationAbilityAccuracyEntryComponents.Bind<AccessibleVisualElement, string, string>(
				AccessibleVisualElement.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewAccuracy),
				source: _diagAccessibility);
			return;
		}
		AutomationAbilityAccuracyEntryComponents.IsVisible = false;
	}

	/// <summary>
	/// This has no visibility flag. In live mode the sensor response row always gets its label and
	/// hint, and its button is enabled.
	/// </summary>
	private void setVisibilityAbilitySensorResponse()
	{
		AutomationAbilityEntryComponents.TextOfLabel = _diagStrings.DIAG_ABILITY_SENSOR_RESPONSE;
		AutomationAbilityEntryComponents.DisableButton = false;

		AutomationAbilityEntryComponents.Bind<AccessibleVisualElement, string, string>(
			AccessibleVisualElement.AccessibilityHintProperty,
			nameof(IDiagnosticReportPageAccessibility.ViewSensorResponse),
			source: _diagAccessibility);
	}

	/// <summary>
	/// The picker title is the sensor label formatted in the constructor.
	/// updateDiagnosticPageStrings sets pickerPageView.IsVisible to false, so whichever of the two
	/// runs later decides whether the picker shows.
	/// </summary>
	private void setVisibilityAbilityPickerPage()
	{
		if (_viewModel.SensorDiagnosticFieldsVisibility.SensorEntryVisibility)
		{
			pickerPageView.IsVisible = true;
			pickerPage.TitleOfLabel = _diagStrings.DIAG_SENSOR_LABEL;
			pickerPage.Bind<EntryPopupComponents, string, string>(
			   EntryPopupComponents.AccessibilityHintProperty,
			   nameof(IDiagnosticReportPageAccessibility.ViewSensorSelection),
			   source: _diagAccessibility);
			return;
		}
		pickerPageView.IsVisible = false;
	}

	/// <summary>
	/// This has no visibility flag; in live mode the duration row is always labelled, enabled and
	/// given its hint.
	/// </summary>
	private void setVisibilityAbilityDuration()
	{
		AutomationAbilityDurationEntryComponents.TextOfLabel = _diagStrings.DIAG_ABILITY_AUTOMATION_DURATION;
		AutomationAbilityDurationEntryComponents.DisableButton = false;

		AutomationAbilityDurationEntryComponents.Bind<AccessibleVisualElement, string, string>(
			AccessibleVisualElement.AccessibilityHintProperty,
			nameof(IDiagnosticReportPageAccessibility.ViewAutomationDuration),
			source: _diagAccessibility);
	}

	/// <summary>
	/// Sets the same title text as the constructor and adds the accessibility hint of the
	/// automation information section.
	/// </summary>
	private void setVisibilityAutomationInformation()
	{
		titleAutomationInformationLabelView.Text = _diagStrings.DIAG_AUTOMATION_INFORMATION;

		titleAutomationInformationLabelView.Bind<AccessibleVisualElement, string, string>(
			AccessibleVisualElement.AccessibilityHintProperty,
			nameof(IDiagnosticReportPageAccessibility.ViewSectionAutomationInformation),
			source: _diagAccessibility);
	}

	/// <summary>
	/// The offline label is shown whenever the connection reports no Wi-Fi; the handler is attached
	/// only while the page is on screen.
	/// </summary>
	private void onWifiUpdate(IConnectivity receivedConnection)
	{
		OfflineLabel.IsVisible = !receivedConnection.CheckWiFiIsConnected();
	}

	/// <summary>
	/// Runs only when the view model raises a change named BindingContext. It builds a design-page
	/// descriptor holding the selected sensor and passes it to
	/// PageDesignLogic.CheckIfPermissionsHaveChanged, together with the sensor diagnostic and the
	/// page content.
	/// </summary>
	private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(BindingContext))
		{
			var partToDesign = new DiagnosticReportDesignPage();
			partToDesign.SensorDiagSelected = _viewModel.SensorDiagSelected;
			PageDesignLogic.CheckIfPermissionsHaveChanged(_viewModel.DiagnosticSensorDiagnostic, partToDesign, this.Content);
		}
	}

	//MAUI Specific
	protected override void OnAppearing()
	{
		// The handler is attached before the current state is read, so the label starts out
		// correct and then follows later changes.
		AppConnectivity.ConnectivityChanged += onWifiUpdate;
		OfflineLabel.IsVisible = !AppConnectivity.CheckWiFiIsConnected();
		base.OnAppearing();
	}

	//MAUI Specific
	protected override void OnDisappearing()
	{
		// Detaching here keeps a hidden page from reacting to connectivity changes and from being
		// held by the event.
		AppConnectivity.ConnectivityChanged -= onWifiUpdate;
		base.OnDisappearing();
	}

	//MAUI specific
	protected override void OnNavigatedTo(NavigatedToEventArgs args)
	{
		// The arguments are not used; only the texts are refreshed.
		_ = args;
		UpdateCultureInformation();
	}

	/// <summary>
	/// Returns true at once, which cancels the default back navigation. The dispatched task pops
	/// the page itself once the user confirms or when no prompt is needed.
	/// </summary>
	protected override bool OnBackButtonPressed()
	{
		_ = new ActivityRecord("DiagnosticReportPage_OnBackButtonPressed");
		DispatcherProvider.GetForCurrentThread()?.DispatchAsync(async () =>
		{
			//If storage changed -> prompt user
			if (storage.MadeChangeOnPal && storage.ShowPopUpOnExit)
			{
				// The flag is cleared before the alert is shown. Button1 leaves it cleared and
				// pops the page; Button2 sets it again, so the pending change is kept when the
				// user stays.
				storage.MadeChangeOnPal = false;
				QUAVOVIKMessageBoxResult messageBoxResult = await PopupMessageBox.Instance.DisplayAlert(
				_diagStrings.MSG_ARE_YOU_SURE_YOU_WANT_TO_GO_TO_THE_PREVIOUS_SCREEN, _diagStrings.MSG_MAKED_CHANGE_ON_STORAGE_EXIT, _diagStrings.DIAG_YES, _diagStrings.DIAG_CANCEL);
				switch (messageBoxResult)
				{
					case QUAVOVIKMessageBoxResult.Button1:
						{
							Navigation.PopAsync();
							break;
						}
					case QUAVOVIKMessageBoxResult.Button2:
						{
							storage.MadeChangeOnPal = true;
							break;
						}
				}
			}
			else
			{
				string partsI;
				// The singular word is used only for exactly one inspected part; zero or several
				// use the plural.
				if (storage.PartsInspected == 1)
				{
					partsI = _diagStrings.DIAG_PART;
				}
				else
				{
					partsI = _diagStrings.DIAG_PARTS;
				}
				// When the caller has no issue numbers, the user confirms returning to picking,
				// with the inspected count in the message. With issue numbers, or when
				// ShowPopUpOnExit is off, the page pops at once.
				if (!_diagCaller.IssueNumbersHasValue && storage.ShowPopUpOnExit)
				{
					var returnResult =
					await PopupMessageBox.Instance.DisplayAlert(
					string.Format(LanguagesResources.COMMON_RETURN_TO_PICKING), string.Format(LanguagesResources.COMMON_PART_INSPECTED_CONFIRMATION_WHEN_RETURNING_TO_PICKING, storage.PartsInspected, partsI), _diagStrings.DIAG_YES, _diagStrings.DIAG_CANCEL);
					switch (returnResult)
					{
						case QUAVOVIKMessageBoxResult.Button1:
							{
								Navigation.PopAsync();
								break;
							}
						case QUAVOVIKMessageBoxResult.Button2:
							{
								// Cancel sets MadeChangeOnPal, so the next back press, with
								// ShowPopUpOnExit still on, takes the first branch and asks the
								// storage-change question instead.
								storage.MadeChangeOnPal = true;
								break;
							}
					}
				}
				else
				{
					Navigation.PopAsync();
				}
			}
		});
		return true;
	}

	//MAUI Specific
	protected override void OnSizeAllocated(double width, double height)
	{
		// On every layout pass this resizes the result grid and the reset button. It then gives
		// the picker an entry height equal to the reset button grid's current height times
		// percentofScreenView.
		_ = new ActivityRecord("DiagnosticReportPage_OnSizeAllocated");
		base.OnSizeAllocated(width, height);

		ComponentSizing.SetHeightofAbsoluteLayoutGrid(resultPPGrid);
		ComponentSizing.SetHeightofEntryComponentsButton(reset);
		pickerPage.CurrentEntryComponentHeight = resetButtonLayoutGrid.Height * percentofScreenView;
	}

	/// <summary>
	/// Update every text in the page to different language
	/// </summary>
	private void UpdateCultureInformation()
	{
		// Each call sets the texts of one section; the accessibility group name is a fixed English
		// string.
		_ = new ActivityRecord("DiagnosticReportPage_UpdateCultureInformation");
		updateDiagnosticPageStrings();
		updateDiagnosticInternetPageStrings();
		updateDiagnosticRFIDPageStrings();
		updateDiagnosticSensorStrings();
		AccessibilityView.SetAccessibilityGroup(PageAccesibilityGroup, "Diagnostic Report");
	}

	private void updateDiagnosticPageStrings()
	{
		_ = new ActivityRecord("DiagnosticReportPage_updateDiagnosticPageStrings");
		// A work unit gets the consigned-out title and any other receipt gets the diagnostic
		// title; the receipt's display name follows after a space.
		var state = _diagCaller.ShipAcceptanceData.WorkUnit ? DiagnosticReportPageState.Consignment : DiagnosticReportPageState.DiagnosticReport;
		PageTitleLabel.Text = state == DiagnosticReportPageState.Consignment ? LanguagesResources.SHIPACCEPTANCE_TITLE_CONSIGNED_OUT.FormattedInUppercaseWithColon() : _diagStrings.DIAG_TITLE.FormattedInUppercaseWithColon();
		PageTitleLabel.Text += " " + storage.ShipAcceptanceData.UserFriendlyDisplayName;
		labelLocation.Text = LanguagesResources.COMMON_LOCATION.FormattedInUppercaseWithColon();
		locationTextEntryComponents.SetupLocationEntry();
		locationTextEntryComponents.ResultElementType = ResultElementTypes.NA;
		labelSetupFacilityName.Text = LanguagesResources.COMMON_FACILITY_NAME.FormattedInUppercaseWithColon() + ":*";
		labelSetupPalletID.Text = LanguagesResources.COMMON_PALLET_ID.FormattedInUppercaseWithColon() + ":*";
		setupFacilityName.SetupFacilityNameEntry();
		setupFacilityName.ResultElementType = ResultElementTypes.NA;
		setupPallet.SetupPalletIDEntry();
		setupPallet.XAutomationId = ViewUtilities.CreateAutomationIdForApp(nameof(DiagnosticReportPage), nameof(locationTextEntryComponents), nameof(setupPallet));
		setupPallet.ResultElementType = ResultElementTypes.NA;
		labelPersonInit.Text = LanguagesResources.COMMON_PERSON_INITIALS.FormattedInUppercaseWithColon() + ":*";
		setupPersonInitials.SetupPersonInitialsEntry();
		setupPersonInitials.ResultElementType = ResultElementTypes.NA;
		// This is hidden on every text update; in live mode setVisibilityAbilityPickerPage can
		// show it again.
		pickerPageView.IsVisible = false;
	}
	private void updateDiagnosticInternetPageStrings()
	{
		_ = new ActivityRecord("DiagnosticReportPage_updateDiagnosticInternetPageStrings");
		// The state is compared with the integer values of the enum. Fail and Pass get their
		// result texts, and any other state shows not selected.
		resultInternet.Text = state_diag_int == (int)InternetText.Fail ? _diagStrings.DIAG_RESULT_FAIL : state_diag_int == (int)InternetText.Pass
			? _diagStrings.DIAG_RESULT_PASS : _diagStrings.DIAG_NOT_SELECTED;
		configurationInfoBtn.Text = _diagInternetStrings.DIAG_KYC_CONFIG_INFO_BTN;
		disableButton = false;
	}
	private void updateDiagnosticRFIDPageStrings()
	{
		_ = new ActivityRecord("DiagnosticReportPage_updateDiagnosticRFIDPageStrings");
		resultRfid.Text = state_diag_rfid == (int)RFIDText.Fail ? _diagStrings.DIAG_RESULT_FAIL :
			state_diag_rfid == (int)RFIDText.Pass ? _diagStrings.DIAG_RESULT_PASS : _diagStrings.DIAG_NOT_SELECTED;
	}
	private void updateDiagnosticSensorStrings()
	{
		_ = new ActivityRecord("DiagnosticReportPage_updateDiagnosticSensorStrings");

		labelBatteryLevel.Text = _diagSensorStrings.DIAG_SENSOR_BATTERY_LEVEL;
		labelReadConsitency.Text = _diagSensorStrings.DIAG_SENSOR_CONSISTENCY_DETECTED;
		// Any consistency state other than Fail or Pass shows the sensor not-selected text.
		resultReadConsistency.Text =
			state_diag_consistency == (int)ConsistencyText.Fail ? _diagStrings.DIAG_RESULT_FAIL :
			state_diag_consistency == (int)ConsistencyText.Pass ? _diagStrings.DIAG_RESULT_PASS : _diagStrings.DIAG_SENSOR_NOTSELECTED;
	}
	/// <summary>
	/// Handles a design page sent by PageDesignLogic. A different selected sensor shows the
	/// capability-mismatch text, and a matching one shows the generic storage-changed text. Both
	/// branches queue the alert, pop this page without waiting for it, and unsubscribe this
	/// handler.
	/// </summary>
	private void PageDesignLogic_DesignPageToLoad(Page obj)
	{
		_ = new ActivityRecord("DiagnosticReportPage_PageDesignLogic_DesignPageToLoad");
		var currPage = obj as DiagnosticReportDesignPage;
		if (currPage.SensorDiagSelected != _viewModel.SensorDiagSelected)
		{
			string Strings_to_Display = String.Join(System.Environment.NewLine, $"{_diagStrings.DIAG_CAPABILITY_MISMATCH_SENSOR_TYPE_IN_RECEIVE_USE_CASE}");

			PageDesignLogic.Instance.Dispatcher.Dispatch(async delegate
			{
				QUAVOVIKMessageBoxResult messageBoxResult = await PopupMessageBox.Instance.DisplayAlert(_diagStrings.MSG_STORAGE_CHANGED, $"{Strings_to_Display}", _diagStrings.MSG_OK);
			});

			// Unsubscribing right after the pop means the handler runs only once per subscription.
			Navigation.PopAsync();
			PageDesignLogic.Instance.DesignPageToLoad -= PageDesignLogic_DesignPageToLoad;
		}
		else
		{
			PageDesignLogic.Instance.Dispatcher.Dispatch(async delegate
			{
				QUAVOVIKMessageBoxResult messageBoxResult = await PopupMessageBox.Instance.DisplayAlert(_diagStrings.MSG_STORAGE_CHANGED, _diagStrings.MSG_STORAGE_CHANGED_ON_DIAG_REPORT, _diagStrings.MSG_OK);
			});

			Navigation.PopAsync();
			PageDesignLogic.Instance.DesignPageToLoad -= PageDesignLogic_DesignPageToLoad;
		}
	}

	#region event call back functions
	//Functions and Event Call Back Functions in this file
	//call back function, registered on the button
	private void OnPickerPageResetButtonClicked(object sender, EventArgs? e)
	{
		// Clears the swap setting and refreshes the reset button text from the selected diagnostic
		// type; the picker's select text is left unchanged.
		_ = new ActivityRecord("DiagnosticReportPage_OnPickerPageResetButtonClicked");
		storage.DiagnosticChecking.SwapComponents = SwapComponents.None;
		reset.Text = _viewModel.DiagTypeSelected.ResetButtonText();
	}

	//call back function, registered on the button
	private void OnPickerPageSwapComponentsButtonClicked(object sender, EventArgs? e)
	{
		_ = new ActivityRecord("DiagnosticReportPage_OnPickerPageSwapComponentsButtonClicked");
		// Puts storage into swap mode, shows the swap label on the picker, and refreshes the reset
		// button text.
		storage.DiagnosticChecking.SwapComponents = SwapComponents.Swap;
		pickerPage.IsSelectText = LanguagesResources.COMMON_SWAP;
		reset.Text = _viewModel.DiagTypeSelected.ResetButtonText();
	}

	//call back function, registered on the button
	private void OnPickerPageCioButtonClicked(object sender, EventArgs? e)
	{
		// The picker text follows the reset button: cyclic counter when the button shows that
		// text, and offline data retrieval for any other text.
		_ = new ActivityRecord("DiagnosticReportPage_OnPickerPageCioButtonClicked");
		reset.Text = _viewModel.DiagTypeSelected.ResetButtonText();
		if (reset.Text == LanguagesResources.COMMON_CYCLIC_COUNTER)
		{
			pickerPage.IsSelectText = LanguagesResources.COMMON_CYCLIC_COUNTER;
		}
		else
		{
			pickerPage.IsSelectText = LanguagesResources.COMMON_OFFLINE_DATA_RETRIEVAL;
		}
	}

	/// <summary>
	/// Being an expression-bodied property, this returns a new DataTemplate on each access. Each
	/// entry it creates binds to the view model's location properties, with two-way binding for the
	/// text.
	/// </summary>
	private static DataTemplate LocationEntryTemplate => new DataTemplate(() =>
	{
		var locationEntry = new EntryComponents();
		locationEntry.SetBinding(EntryComponents.EntryLengthTextProperty, nameof(DiagnosticReportViewModel.SensorLocationLengthText));
		locationEntry.SetBinding(EntryComponents.EntryMaxLengthProperty, nameof(DiagnosticReportViewModel.MaxSensorLocationLength));
		locationEntry.EntryTextPlaceholder = CommonResources.DIAGNOSTIC_REPORT_LOCATION_PLACEHOLDER;
		locationEntry.SetBinding(EntryComponents.EntryTextProperty, nameof(DiagnosticReportViewModel.Location), BindingMode.TwoWay);
		locationEntry.EntryTitle = CommonResources.DIAGNOSTIC_REPORT_LOCATION;
		locationEntry.AutomationId = "DiagnosticReportPage_Location_EntryComponents";
		return locationEntry;
	});

	/// <summary>
	/// Called from the constructor before BindingContext is set, when _viewModel is still null. The
	/// maximum length then reaches the entry only through the bindings, once the view model is
	/// attached.
	/// </summary>
	private void setupLocationEntry()
	{
		_ = new ActivityRecord("DiagnosticReportPage_setupLocationEntry");
		//Location
		locationTextEntryComponents.TextOfLabel = _diagStrings.DIAG_LOCATION;
		locationTextEntryComponents.SetupLocationEntry();
		locationTextEntryComponents.TextField = storage.LocationId;
		locationTextEntryComponents.ButtonLocationRefresh = new EntryComponentsSelector(EntryComponentsTypes.Button);
		locationTextEntryComponents.ButtonLocationRefresh.ImageSourceOfButton = "synchronise_symbol_01.png";

		labelLocation.Text = LanguagesResources.COMMON_LOCATION.FormattedInUppercaseWithColon();

		labelLocation.Bind<LabelGUI, string, string>(
			LabelGUI.AccessibilityHintProperty,
			nameof(IDiagnosticReportPageAccessibility.ViewLocationEntryLabel),
			source: _diagAccessibility);

		//Location
		if (_viewModel is not null)
		{
			// "0/" plus the maximum forms the starting counter text, for example "0/5" for a
			// maximum of 5.
			locationTextEntryComponents.EntryLengthText = "0/" + _viewModel.MaxSensorLocationLength;
			locationTextEntryComponents.EntryMaxLength = _viewModel.MaxSensorLocationLength;
		}
		locationTextEntryComponents.EntryTextPlaceholder = _diagStrings.DIAG_LOCATION_PLACEHOLDER;
		locationTextEntryComponents.EntryTitle = _diagStrings.DIAG_CAPTION_STRING;
		// These bindings name DiagnosticReportViewModel properties as strings, so renaming those
		// properties leaves the bindings unresolved without any error at build time.
		locationTextEntryComponents.SetBinding(EntryComponents.EntryLengthTextProperty, $"SensorLocationLengthText");
		locationTextEntryComponents.SetBinding(EntryComponents.EntryMaxLengthProperty, $"MaxSensorLocationLength");
		locationTextEntryComponents.SetBinding(EntryComponents.EntryTextProperty, "Location", BindingMode.TwoWay);
		locationTextEntryComponents.XAutomationId = ViewUtilities.CreateAutomationIdForApp(nameof(DiagnosticReportPage), "Location", nameof(EntryComponents));

		// The error state holds only for an empty field that has been focused at least once, so an
		// untouched field is not flagged.
		locationTextEntryComponents.ErrorDialogController = new ErrorDialogController(
			stateFunction: () =>
			locationTextEntryComponents.TextField.Length == 0
			&& locationTextEntryComponents.EntryHasBeenFocusedAtLeastOnce
			? ErrorDialogPresentingState.Error
			: ErrorDialogPresentingState.NoError,
			presentError: () =>
			showLocationError(locationTextEntryComponents)
		);
		// The spoken hint is a fixed English sentence built around the label text; it does not
		// follow EntryMaxLength.
		AccessibilityView.SetAccessibilityFocusableAndHint(locationTextEntryComponents,
		$"Text box, locate {locationTextEntryComponents.TextOfLabel} of the sensor. It can accept a numeric value between 0 and 99999. Double tap to enter the input");
	}

	/// <summary>
	/// Passes the entry to UIHelpers.IsValidRawInputEntry, along with an alert function, the
	/// audible error settings and a callback. In the callback, non-empty text closes the keyboard,
	/// is stored as LocationId and is then read back from storage into the entry. An empty text
	/// marks the entry as failed.
	/// </summary>
	private async Task showLocationError(EntryComponents locationTextEntryComponents)
	{
		UIHelpers ui = new UIHelpers();
		await ui.IsValidRawInputEntry(
			locationTextEntryComponents,
			(string informationForSupport, string optionalErrorDescription,
				Func<Task<EntryWithErrorMessageRetryStatus>>? retryCallBack,
				Func<Task>? ignoreCallBack) => { DiagnosticDataStorage.FrontendDisplayAlertFunction(informationForSupport, optionalErrorDescription, retryCallBack, ignoreCallBack); return Task.CompletedTask; },
			AccessibilityErrorPageStrings.MSG_AUDIBLE_ERRORMODE,
			StyleData.AUDIBLE_ERROR_VAR,
			() =>
			{
				_ = new ActivityRecord("DiagnosticReportPage_LocationTextEntryComponents_LostFocus");
				if (locationTextEntryComponents.TextField.Length > 0)
				{
					storage.CloseSoftkeyboard();
					storage.LocationId = locationTextEntryComponents.TextField;
					locationTextEntryComponents.TextField = storage.LocationId;
				}
				else
				{
					locationTextEntryComponents.ResultElementType = ResultElementTypes.Fail;
				}
			});
	}

	/// <summary>
	/// Uses the same pattern as the location entry, but the validation call and its callback are
	/// written inline in presentError.
	/// </summary>
	private void setupFacilityNameEntry()
	{
		//FacilityName
		setupFacilityName.TextOfLabel = _diagStrings.DIAG_SETUP_FACILITYNAME + " *";
		setupFacilityName.SetupFacilityNameEntry();
		setupFacilityName.TextField = storage.FacilityName;

		labelSetupFacilityName.Text = LanguagesResources.COMMON_FACILITY_NAME.FormattedInUppercaseWithColon() + ":*";

		labelSetupFacilityName.Bind<LabelGUI, string, string>(
			   LabelGUI.AccessibilityHintProperty,
			   nameof(IDiagnosticReportPageAccessibility.ViewFacilityNameEntryLabel),
			   source: _diagAccessibility);

		// An error appears only when the field is empty after having been focused at least once.
		setupFacilityName.ErrorDialogController = new ErrorDialogController(
			stateFunction: () =>
			setupFacilityName.TextField.Length == 0
			&& setupFacilityName.EntryHasBeenFocusedAtLeastOnce
			? ErrorDialogPresentingState.Error
			: ErrorDialogPresentingState.NoError,
			presentError: () =>
			{
				UIHelpers ui = new UIHelpers();
				return ui.IsValidRawInputEntry(
					setupFacilityName,
					(string informationForSupport, string optionalErrorDescription,
						Func<Task<EntryWithErrorMessageRetryStatus>>? retryCallBack,
						Func<Task>? ignoreCallBack) => { DiagnosticDataStorage.FrontendDisplayAlertFunction(informationForSupport, optionalErrorDescription, retryCallBack, ignoreCallBack); return Task.CompletedTask; },
					AccessibilityErrorPageStrings.MSG_AUDIBLE_ERRORMODE,
					StyleData.AUDIBLE_ERROR_VAR,
					() =>
					{
						_ = new ActivityRecord("DiagnosticReportPage_FocusOnLostFacilityName");

						if (setupFacilityName.TextField.Length > 0)
						{
							storage.CloseSoftkeyboard();
							storage.FacilityName = setupFacilityName.TextField;
							setupFacilityName.TextField = storage.FacilityName;

						}
						else
						{
							setupFacilityName.ResultElementType = ResultElementTypes.Fail;
						}

					});
			});
		AccessibilityView.SetAccessibilityFocusableAndHint(setupFacilityName,
		$"Text box, Input the {setupFacilityName.TextOfLabel}. It can accept an alpha and numeric value between 0 and 50. Double tap to enter the input");
	}

	/// <summary>
	/// The pallet entry follows the location pattern. A non-empty value is stored as PalletId and
	/// read back; an empty one marks the entry as failed.
	/// </summary>
	private void setupPalletIDEntry()
	{
		_ = new ActivityRecord("DiagnosticReportPage_setupPalletIDEntry");
		//pallet ID
		setupPallet.TextOfLabel = _diagStrings.DIAG_PALLETID;
		setupPallet.SetupPalletIDEntry();
		setupPallet.TextField = storage.PalletId;

		labelSetupPalletID.Text = LanguagesResources.COMMON_PALLET_ID.FormattedInUppercaseWithColon() + ":*";

		labelSetupPalletID.Bind<LabelGUI, string, string>(
			LabelGUI.AccessibilityHintProperty,
			nameof(IDiagnosticReportPageAccessibility.ViewPalletIDEntryLabel),
			source: _diagAccessibility);

		// The error state needs both an empty text and at least one earlier focus.
		setupPallet.ErrorDialogController = new ErrorDialogController(
			stateFunction: () =>
			setupPallet.TextField.Length == 0
			&& setupPallet.EntryHasBeenFocusedAtLeastOnce
				? ErrorDialogPresentingState.Error
				: ErrorDialogPresentingState.NoError,
			presentError: () =>
			showPalletError(setupPallet));
		AccessibilityView.SetAccessibilityFocusableAndHint(setupPallet,
		$"Text box, Input the {setupPallet.TextOfLabel}. It can accept an alpha and numeric value between 0 and 10. Double tap to enter the input");
	}

	private async Task showPalletError(EntryComponents setupPallet)
	{
		UIHelpers ui = new UIHelpers();
		await ui.IsValidRawInputEntry(
			setupPallet,
			(string informationForSupport, string optionalErrorDescription,
				Func<Task<EntryWithErrorMessageRetryStatus>>? retryCallBack,
				Func<Task>? ignoreCallBack) => { DiagnosticDataStorage.FrontendDisplayAlertFunction(informationForSupport, optionalErrorDescription, retryCallBack, ignoreCallBack); return Task.CompletedTask; },
			AccessibilityErrorPageStrings.MSG_AUDIBLE_ERRORMODE,
			StyleData.AUDIBLE_ERROR_VAR,
			() =>
			{
				_ = new ActivityRecord("DiagnosticReportPage_FocusOnLostPalletId");
				if (setupPallet.TextField.Length > 0)
				{
					storage.CloseSoftkeyboard();
					storage.PalletId = setupPallet.TextField;
					setupPallet.TextField = storage.PalletId;
				}
				else
				{
					setupPallet.ResultElementType = ResultElementTypes.Fail;
				}
			});
	}

	/// <summary>
	/// Initials use the same error-dialog pattern, but their callback validates the text itself
	/// rather than only checking that it is not empty.
	/// </summary>
	private void setupPersonInitialsEntry()
	{
		_ = new ActivityRecord("DiagnosticReportPage_setupPersonInitialsEntry");
		//person initials
		setupPersonInitials.TextOfLabel = _diagStrings.DIAG_PERSONINIT;
		setupPersonInitials.SetupPersonInitialsEntry();
		setupPersonInitials.TextField = storage.PersonInitials;

		labelPersonInit.Text = LanguagesResources.COMMON_PERSON_INITIALS.FormattedInUppercaseWithColon() + ":*";

		labelPersonInit.Bind<LabelGUI, string, string>(
			   LabelGUI.AccessibilityHintProperty,
			   nameof(IDiagnosticReportPageAccessibility.ViewPersonInitialsEntryLabel),
			   source: _diagAccessibility);

		setupPersonInitials.ErrorDialogController = new ErrorDialogController(
			stateFunction: () =>
			setupPersonInitials.TextField.Length == 0
			&& setupPersonInitials.EntryHasBeenFocusedAtLeastOnce
				? ErrorDialogPresentingState.Error
				: ErrorDialogPresentingState.NoError,
			presentError: () =>
			showPersonInitialsError(setupPersonInitials));
		AccessibilityView.SetAccessibilityFocusableAndHint(setupPersonInitials,
		$"Text box, Input the {setupPersonInitials.TextOfLabel}. It can accept an alpha and numeric value between 0 and 3. Double tap to enter the input");
	}

	private async Task showPersonInitialsError(EntryComponents setupPersonInitials)
	{
		UIHelpers ui = new UIHelpers();
		await ui.IsValidRawInputEntry(
			setupPersonInitials,
			(string informationForSupport, string optionalErrorDescription,
				Func<Task<EntryWithErrorMessageRetryStatus>>? retryCallBack,
				Func<Task>? ignoreCallBack) => { DiagnosticDataStorage.FrontendDisplayAlertFunction(informationForSupport, optionalErrorDescription, retryCallBack, ignoreCallBack); return Task.CompletedTask; },
			AccessibilityErrorPageStrings.MSG_AUDIBLE_ERRORMODE,
			StyleData.AUDIBLE_ERROR_VAR,
			() =>
			{
				_ = new ActivityRecord("DiagnosticReportPage_FocusOnLostPersonInit");

				// .Result blocks the callback until GeneralValidation finishes. A valid value
				// clears the failure mark and is stored but not read back into the entry; an
				// invalid one marks the entry as failed.
				var isValid = GeneralValidation.ValidatePersonIntialsSetting(setupPersonInitials.TextField).Result;
				if (isValid)
				{
					setupPersonInitials.ResultElementType = ResultElementTypes.NA;
					storage.PersonInitials = setupPersonInitials.TextField;
				}
				else
				{
					setupPersonInitials.ResultElementType = ResultElementTypes.Fail;
				}
			});
	}

	/// <summary>
	/// Shows the caller's diagnostic type and sets the reset button text from the checking type
	/// kept in storage.
	/// </summary>
	private void setupDiagnosticTypePicker()
	{
		_ = new ActivityRecord("DiagnosticReportPage_setupDiagnosticTypePicker");
		labelSetupTypePicker.Text = LanguagesResources.COMMON_CHECKING + ":";


		// When mechanical damage was found, the damage log replaces the type description.
		resultDiagType.Text = _diagCaller.DiagnosticsType.GetDescription();
		if (_diagCaller.GetDiagnosticsData().MechanicalDamageFound)
		{
			resultDiagType.Text = _diagCaller.GetDiagnosticsData().MechanicalDamageLog;
		}

		resultDiagType.Bind<LabelGUI, string, string>(
				LabelGUI.AccessibilityHintProperty,
				nameof(IDiagnosticReportPageAccessibility.ViewTypePickerMain),
				source: _diagAccessibility);

		var diagType = storage.DiagnosticChecking.Type;

		// The button reads offline data retrieval only when the type's reset text is exactly that
		// string; any other text gives cyclic counter.
		if (diagType.ResetButtonText() == LanguagesResources.COMMON_OFFLINE_DATA_RETRIEVAL)
		{
			reset.Text = LanguagesResources.COMMON_OFFLINE_DATA_RETRIEVAL;
		}
		else
		{
			reset.Text = LanguagesResources.COMMON_CYCLIC_COUNTER;
		}
	}

	#endregion
}
