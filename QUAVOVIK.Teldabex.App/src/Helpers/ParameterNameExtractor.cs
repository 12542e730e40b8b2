/*
 * Turns command types into display names taken from the app's localized resources, and answers
 * name requests that arrive over the default weak-reference messenger. Init registers a handler
 * that, for each ParametersNameRequestMessage, passes its command list to GetParametersName, which
 * calls GetParameterName once per command. The handler then broadcasts the resulting dictionary in
 * a ParametersNameResponseMessage. Init has to run before any request is sent, otherwise the
 * request gets no reply.
 */
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Data;
using CommunityToolkit.Mvvm.Messaging;
using Languages = QUAVOVIK.Teldabex.App.Resources.Languages;

namespace QUAVOVIK.Teldabex.App.Helpers
{
    /// <summary>
    /// The instance itself is the messenger recipient, and WeakReferenceMessenger holds recipients
    /// weakly, so the registered handler keeps working only while something else keeps this object
    /// alive.
    /// </summary>
    public class ParameterNameExtractor
    {
        public void Init()
        {
            Console.WriteLine("*** Init name extractor");
            // Stops a second registration for the same recipient and message type, which the
            // messenger would otherwise reject with an exception; calling Init repeatedly is
            // therefore harmless.
            if (WeakReferenceMessenger.Default.IsRegistered<ParametersNameRequestMessage>(this)) return;
            WeakReferenceMessenger.Default.Register<ParametersNameRequestMessage>(this, (sender, message) =>
            {
                // message.Value is the list of commands whose names the sender wants.
                var paramNames = GetParametersName(message.Value);

                // The reply is not returned to the sender: it is sent to every recipient
                // registered for the response type, so listeners must tell responses apart
                // themselves.
                WeakReferenceMessenger.Default.Send(new ParametersNameResponseMessage(paramNames));
            });
        }

        /// <summary>
        /// Each command becomes a key whose value is its display name. An empty list gives an empty
        /// dictionary. A null list throws, and so does a list that holds the same command twice,
        /// because ToDictionary rejects duplicate keys.
        /// </summary>
        public Dictionary<CommandType, string> GetParametersName(List<CommandType> commands)
        {
            return commands.ToDictionary(x => x, GetParameterName);
        }

        /// <summary>
        /// Resource properties resolve against the current UI culture, so the same command can
        /// return different text after the language changes.
        /// </summary>
        public string GetParameterName(CommandType command)
        {
            // Commands without a case here fall through to the default arm and return their enum
            // member name through ToString, so a command named Foo yields the text "Foo" rather
            // than an empty string or an exception.
            return command switch
            {
                CommandType.OutputsOnSensor => Languages.AppResources.SETTINGS_SAFETY_OUTPUT_CONFIG,
                CommandType.OutputsOnControlUnit => Languages.AppResources.SETTINGS_SAFETY_OUTPUT_CONTROL,
                CommandType.ExternalMonitoring => Languages.AppResources.SETTINGS_SAFETY_EXTERNAL_MONITORING,
                CommandType.ExternalMonitoringLogic => Languages.AppResources.SETTINGS_SAFETY_EXTERNAL_MONITORING_LOGIC,
                CommandType.LeftWidth => Languages.AppResources.VIEWER_LEFT_WIDTH,
                CommandType.RightWidth => Languages.AppResources.VIEWER_RIGHT_WIDTH,
                CommandType.OutputsOnSensorSidescreen => Languages.AppResources.SETTINGS_SAFETY_SIDESCREEN_OUTPUT_CONFIG,
                CommandType.OutputsOnControlUnitSidescreen => Languages.AppResources.SETTINGS_SAFETY_SIDESCREEN_OUTPUT_CONTROL,
                CommandType.Curtains => Languages.AppResources.SETTINGS_SAFETY_CURTAINS_NUMBER,
                CommandType.ExternalMonitoringSidescreen => Languages.AppResources.SETTINGS_SAFETY_SIDESCREEN_EXTERNAL_MONITORING,
                CommandType.GroundUncoveredZone => Languages.AppResources.SETTINGS_SAFETY_GROUND_UNCOVERED_ZONE,
                CommandType.ExternalMonitoringLogicSidescreen => Languages.AppResources.SETTINGS_SAFETY_SIDESCREEN_EXTERNAL_MONITORING_LOGIC,
                CommandType.LeftStartWidth => Languages.AppResources.VIEWER_LEFT_START_WIDTH,
                CommandType.LeftEndWidth => Languages.AppResources.VIEWER_LEFT_END_WIDTH,
                CommandType.RightStartWidth => Languages.AppResources.VIEWER_RIGHT_START_WIDTH,
                CommandType.RightEndWidth => Languages.AppResources.VIEWER_RIGHT_END_WIDTH,
                CommandType.RadarFieldShape => Languages.AppResources.VIEWER_RADAR_FIELD_SHAPE,
                CommandType.RadarFieldSize => Languages.AppResources.VIEWER_RADAR_FIELD_SIZE,
                CommandType.RadarInterferenceRejection => Languages.AppResources.SETTINGS_OPENING_RADAR_IMMUNITY,
                CommandType.DirectionType => Languages.AppResources.SETTINGS_OPENING_DIRECTION_TYPE,
                CommandType.Holdtime => Languages.AppResources.SETTINGS_OPENING_HOLDTIME,
                CommandType.OpeningOutputConfig => Languages.AppResources.SETTINGS_OPENING_OUTPUT_CONFIG,
                CommandType.OpeningOutputControl => Languages.AppResources.SETTINGS_OPENING_OUTPUT_CONTROL,
                CommandType.RadarProtection => Languages.AppResources.SETTINGS_ADDITIONAL_RADAR_SECOND_FIELD_SIZE,
                CommandType.DoorFilter => Languages.AppResources.SETTINGS_OPENING_DOOR_FILTER,
                CommandType.DoorbellHolddowntime => Languages.AppResources.SETTINGS_ADDITIONAL_DOORBELL_HOLDTIME,
                CommandType.LookThrough => Languages.AppResources.SETTINGS_SAFETY_LOOK_THROUGH,
                CommandType.LaserInterferenceRejection => Languages.AppResources.SETTINGS_SAFETY_LASER_IMMUNITY,
                CommandType.MinimumObjectSize => Languages.AppResources.SETTINGS_SAFETY_MIN_OBJECT_SIZE,
                CommandType.UncoveredZone => Languages.AppResources.SETTINGS_SAFETY_LATERAL_UNCOVERED_ZONE,
                CommandType.FogFilter => Languages.AppResources.SETTINGS_SAFETY_FOG_FILTER,
                CommandType.Background => Languages.AppResources.SETTINGS_SAFETY_BACKGROUND,
                CommandType.EnvironmentAdaptation => Languages.AppResources.SETTINGS_SAFETY_SIDESCREEN_ENVIRONMENT_ADAPTATION,
                CommandType.OpeningConditions => Languages.AppResources.SETTINGS_OPENING_CONDITIONS,
                CommandType.AuxiliaryFunction => Languages.AppResources.SETTINGS_ADDITIONAL_AUXILIARY_FUNCTION,
                CommandType.AntiMasking => Languages.AppResources.SETTINGS_SAFETY_ANTI_MASKING,
                CommandType.PresenceTime => Languages.AppResources.SETTINGS_SAFETY_PRESENCE_TIME,
                _ => command.ToString(),
            };
        }
    }
}
