/*
 * Error codes grouped by screen or feature. The first member of each region sets its number, and
 * the members after it count up from there.
 */
namespace QUAVOVIK.Teldabex.Logic.Logger;

public enum DigitalError
{
    Unknown,

    #region LoginViewModel - 1
    LOGIN_CANNOT_REGISTER_USER_IN_PREFERENCES = 1,
    /// <summary>
    /// Implicit values continue the range: this member is 2 and LOGIN_AUTOMATIC_LOGIN_FAILED is 3.
    /// </summary>
    LOGIN_CANNOT_GET_USER_DETAILS,
    LOGIN_AUTOMATIC_LOGIN_FAILED,
    #endregion

    #region Connect view model - 10
    CONNECTION_INITIALIZATION_FAILED = 10,
    CONNECTION_WRONG_SENSOR_VERSION,
    CONNECTION_CANNOT_ENSURE_BONDING_STATE,
    #endregion

    #region LoopSettingsViewModel - 20
    LOOP_SETTINGS_CANNOT_SAVE_SETTINGS = 20,
    LOOP_SETTINGS_CANNOT_SAVE_COMMON_SETTINGS,
    LOOP_SETTINGS_CANNOT_RESET_LOOP,
    #endregion

    #region Viewer edit loop - 30
    VIEWER_EDIT_LOOP_CANNOT_GET_DATA = 30,
    VIEWER_EDIT_LOOP_CANNOT_SAVE_DATA,
    #endregion

    #region DIAGNOSTICS  - 40
    DIAGNOSTICS_CANNOT_RETRIEVE_DATA_FROM_SENSOR = 40,
    #endregion
    
    #region TEACH IN - 50
    TEACH_IN_ERROR = 50,
    /// <summary>
    /// The explicit 51 equals the value the member would get implicitly.
    /// </summary>
    LOOP_TEACH_IN_ERROR = 51,
    #endregion

    #region BLE PASSWORD - 60
    BLE_PASSWORD_CANNOT_RESET_TO_FACTORY = 60,
    BLE_PASSWORD_CANNOT_UPDATE = 61,
	#endregion

    #region MAINPAGE INITIALIZATION - 62
	/// <summary>
	/// 62 directly follows 61, so a new member added without a value after
	/// BLE_PASSWORD_CANNOT_UPDATE would share 62.
	/// </summary>
	MAINPAGE_INITIALIZATION_FAILED = 62,
	#endregion

    #region Sensor connection, dashboard, diagnostics - 70
    FirmwareIsNotSupported = 70,
    /// <summary>
    /// Counting up from 70: this is 71, then BondingStateError 72, DIPSwitchReadError 73,
    /// BLE_CALVINIX_REJECTED_COMMAND 74, SensorInformationMissing 75.
    /// </summary>
    InitializationError,
    BondingStateError,
    DIPSwitchReadError,
    BLE_CALVINIX_REJECTED_COMMAND,
    SensorInformationMissing,
    #endregion
}
