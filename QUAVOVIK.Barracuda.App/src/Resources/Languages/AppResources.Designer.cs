namespace QUAVOVIK.Barracuda.App.Resources.Languages {
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipado para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta, como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QUAVOVIK.Barracuda.App.Resources.Languages.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso fortemente tipado.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string BLE_ISSUE_MESSAGE {
            get {
                return ResourceManager.GetString("BLE_ISSUE_MESSAGE", resourceCulture);
            }
        }
        
        public static string BLE_ISSUE_TITLE {
            get {
                return ResourceManager.GetString("BLE_ISSUE_TITLE", resourceCulture);
            }
        }
        
        public static string BLE_NOT_ACTIVATED {
            get {
                return ResourceManager.GetString("BLE_NOT_ACTIVATED", resourceCulture);
            }
        }
        
        public static string BLE_PASSWORD_ERROR {
            get {
                return ResourceManager.GetString("BLE_PASSWORD_ERROR", resourceCulture);
            }
        }
        
        public static string BOOM_FILTER_IMMUNITY_HIGH {
            get {
                return ResourceManager.GetString("BOOM_FILTER_IMMUNITY_HIGH", resourceCulture);
            }
        }
        
        public static string BOOM_FILTER_IMMUNITY_LOW {
            get {
                return ResourceManager.GetString("BOOM_FILTER_IMMUNITY_LOW", resourceCulture);
            }
        }
        
        public static string BOOM_FILTER_IMMUNITY_MEDIUM {
            get {
                return ResourceManager.GetString("BOOM_FILTER_IMMUNITY_MEDIUM", resourceCulture);
            }
        }
        
        public static string CONFIG_ACTIVE_LED {
            get {
                return ResourceManager.GetString("CONFIG_ACTIVE_LED", resourceCulture);
            }
        }
        
        public static string CONFIG_DAYS {
            get {
                return ResourceManager.GetString("CONFIG_DAYS", resourceCulture);
            }
        }
        
        public static string CONFIG_VOLT {
            get {
                return ResourceManager.GetString("CONFIG_VOLT", resourceCulture);
            }
        }
        
        public static string DEVICE_NAME_EDIT_INVALID {
            get {
                return ResourceManager.GetString("DEVICE_NAME_EDIT_INVALID", resourceCulture);
            }
        }
        
        public static string DEVICE_NAME_EDIT_TEXT {
            get {
                return ResourceManager.GetString("DEVICE_NAME_EDIT_TEXT", resourceCulture);
            }
        }
        
        public static string DEVICE_NAME_EDIT_TITLE {
            get {
                return ResourceManager.GetString("DEVICE_NAME_EDIT_TITLE", resourceCulture);
            }
        }
        
        public static string DEVICE_RECONNECTION_FAILED {
            get {
                return ResourceManager.GetString("DEVICE_RECONNECTION_FAILED", resourceCulture);
            }
        }
        
        public static string DEVICE_RECONNECTION_FAILED_TITLE {
            get {
                return ResourceManager.GetString("DEVICE_RECONNECTION_FAILED_TITLE", resourceCulture);
            }
        }
        
        public static string DEVICE_RECONNECTION_MESSAGE {
            get {
                return ResourceManager.GetString("DEVICE_RECONNECTION_MESSAGE", resourceCulture);
            }
        }
        
        public static string DIAGNOSTICS_SETTNGS_GROUP_LOOP1_DATA {
            get {
                return ResourceManager.GetString("DIAGNOSTICS_SETTNGS_GROUP_LOOP1_DATA", resourceCulture);
            }
        }
        
        public static string DIAGNOSTICS_SETTNGS_GROUP_LOOP2_DATA {
            get {
                return ResourceManager.GetString("DIAGNOSTICS_SETTNGS_GROUP_LOOP2_DATA", resourceCulture);
            }
        }
        
        public static string DIAGNOSTICS_SETTNGS_GROUP_LOOP3_DATA {
            get {
                return ResourceManager.GetString("DIAGNOSTICS_SETTNGS_GROUP_LOOP3_DATA", resourceCulture);
            }
        }
        
        public static string DIAGNOSTICS_SETTNGS_GROUP_OTHERS_DATA {
            get {
                return ResourceManager.GetString("DIAGNOSTICS_SETTNGS_GROUP_OTHERS_DATA", resourceCulture);
            }
        }
        
        public static string DIAGNOSTICS_SETTNGS_GROUP_SENSOR_DATA {
            get {
                return ResourceManager.GetString("DIAGNOSTICS_SETTNGS_GROUP_SENSOR_DATA", resourceCulture);
            }
        }
        
        public static string DIRECTION_TYPE_ALL_DIRECTIONS {
            get {
                return ResourceManager.GetString("DIRECTION_TYPE_ALL_DIRECTIONS", resourceCulture);
            }
        }
        
        public static string DIRECTION_TYPE_SELECT_DIRECTIONS {
            get {
                return ResourceManager.GetString("DIRECTION_TYPE_SELECT_DIRECTIONS", resourceCulture);
            }
        }
        
        public static string DIRECTION_TYPE_SELECTED_DIRECTION {
            get {
                return ResourceManager.GetString("DIRECTION_TYPE_SELECTED_DIRECTION", resourceCulture);
            }
        }
        
        public static string DUMP_RETRIEVE_DATA_FAILED {
            get {
                return ResourceManager.GetString("DUMP_RETRIEVE_DATA_FAILED", resourceCulture);
            }
        }
        
        public static string DUMP_RETRIEVE_DATA_SUCCESS {
            get {
                return ResourceManager.GetString("DUMP_RETRIEVE_DATA_SUCCESS", resourceCulture);
            }
        }
        
        public static string DUMP_RETRIEVE_DATA_TITLE {
            get {
                return ResourceManager.GetString("DUMP_RETRIEVE_DATA_TITLE", resourceCulture);
            }
        }
        
        public static string EVENT_DETAILS_TITLE {
            get {
                return ResourceManager.GetString("EVENT_DETAILS_TITLE", resourceCulture);
            }
        }
        
        public static string FACTORY_LOOP_RESET {
            get {
                return ResourceManager.GetString("FACTORY_LOOP_RESET", resourceCulture);
            }
        }
        
        public static string FACTORY_LOOPS_RESET {
            get {
                return ResourceManager.GetString("FACTORY_LOOPS_RESET", resourceCulture);
            }
        }
        
        public static string FACTORY_RESET_SENSOR {
            get {
                return ResourceManager.GetString("FACTORY_RESET_SENSOR", resourceCulture);
            }
        }
        
        public static string HELP_ANTI_MASKING {
            get {
                return ResourceManager.GetString("HELP_ANTI_MASKING", resourceCulture);
            }
        }
        
        public static string HELP_BACKGROUND_ADAPTATION {
            get {
                return ResourceManager.GetString("HELP_BACKGROUND_ADAPTATION", resourceCulture);
            }
        }
        
        public static string HELP_BACKGROUND_ADAPTATIONS {
            get {
                return ResourceManager.GetString("HELP_BACKGROUND_ADAPTATIONS", resourceCulture);
            }
        }
        
        public static string HELP_BLUETOOTH_PASSWORD {
            get {
                return ResourceManager.GetString("HELP_BLUETOOTH_PASSWORD", resourceCulture);
            }
        }
        
        public static string HELP_BOOM_FILTER_IMMUNITY {
            get {
                return ResourceManager.GetString("HELP_BOOM_FILTER_IMMUNITY", resourceCulture);
            }
        }
        
        public static string HELP_DETECTION_TYPE {
            get {
                return ResourceManager.GetString("HELP_DETECTION_TYPE", resourceCulture);
            }
        }
        
        public static string HELP_DIRECTION_TRIGGER {
            get {
                return ResourceManager.GetString("HELP_DIRECTION_TRIGGER", resourceCulture);
            }
        }
        
        public static string HELP_DIRECTIONALITY {
            get {
                return ResourceManager.GetString("HELP_DIRECTIONALITY", resourceCulture);
            }
        }
        
        public static string HELP_ENVIRONMENT_TEACHIN {
            get {
                return ResourceManager.GetString("HELP_ENVIRONMENT_TEACHIN", resourceCulture);
            }
        }
        
        public static string HELP_FACTORY_RESET {
            get {
                return ResourceManager.GetString("HELP_FACTORY_RESET", resourceCulture);
            }
        }
        
        public static string HELP_FAVORITES {
            get {
                return ResourceManager.GetString("HELP_FAVORITES", resourceCulture);
            }
        }
        
        public static string HELP_INPUT_CONTROL {
            get {
                return ResourceManager.GetString("HELP_INPUT_CONTROL", resourceCulture);
            }
        }
        
        public static string HELP_INPUT_LOGIC {
            get {
                return ResourceManager.GetString("HELP_INPUT_LOGIC", resourceCulture);
            }
        }
        
        public static string HELP_INPUT_RESPONSE {
            get {
                return ResourceManager.GetString("HELP_INPUT_RESPONSE", resourceCulture);
            }
        }
        
        public static string HELP_INSTALLATION_INFO {
            get {
                return ResourceManager.GetString("HELP_INSTALLATION_INFO", resourceCulture);
            }
        }
        
        public static string HELP_LED_INTENSITY {
            get {
                return ResourceManager.GetString("HELP_LED_INTENSITY", resourceCulture);
            }
        }
        
        public static string HELP_LOOP_ACTIVATION {
            get {
                return ResourceManager.GetString("HELP_LOOP_ACTIVATION", resourceCulture);
            }
        }
        
        public static string HELP_LOOP_RESET {
            get {
                return ResourceManager.GetString("HELP_LOOP_RESET", resourceCulture);
            }
        }
        
        public static string HELP_LOOP_TEACHIN {
            get {
                return ResourceManager.GetString("HELP_LOOP_TEACHIN", resourceCulture);
            }
        }
        
        public static string HELP_MAX_PRESENCE_TIME {
            get {
                return ResourceManager.GetString("HELP_MAX_PRESENCE_TIME", resourceCulture);
            }
        }
        
        public static string HELP_MAX_PROTECTION_TIME {
            get {
                return ResourceManager.GetString("HELP_MAX_PROTECTION_TIME", resourceCulture);
            }
        }
        
        public static string HELP_MAX_STOP_TIME {
            get {
                return ResourceManager.GetString("HELP_MAX_STOP_TIME", resourceCulture);
            }
        }
        
        public static string HELP_MIN_PRESENCE_TIME {
            get {
                return ResourceManager.GetString("HELP_MIN_PRESENCE_TIME", resourceCulture);
            }
        }
        
        public static string HELP_OUTPUT_CONTROL {
            get {
                return ResourceManager.GetString("HELP_OUTPUT_CONTROL", resourceCulture);
            }
        }
        
        public static string HELP_OUTPUT_LOGIC {
            get {
                return ResourceManager.GetString("HELP_OUTPUT_LOGIC", resourceCulture);
            }
        }
        
        public static string HELP_PARK_MODE {
            get {
                return ResourceManager.GetString("HELP_PARK_MODE", resourceCulture);
            }
        }
        
        public static string HELP_PROTECTIVE_SENSITIVITY {
            get {
                return ResourceManager.GetString("HELP_PROTECTIVE_SENSITIVITY", resourceCulture);
            }
        }
        
        public static string HELP_SERVICE_MODE {
            get {
                return ResourceManager.GetString("HELP_SERVICE_MODE", resourceCulture);
            }
        }
        
        public static string HELP_TARGET_TYPE {
            get {
                return ResourceManager.GetString("HELP_TARGET_TYPE", resourceCulture);
            }
        }
        
        public static string LOOP_1_NAME {
            get {
                return ResourceManager.GetString("LOOP_1_NAME", resourceCulture);
            }
        }
        
        public static string LOOP_2_NAME {
            get {
                return ResourceManager.GetString("LOOP_2_NAME", resourceCulture);
            }
        }
        
        public static string LOOP_3_NAME {
            get {
                return ResourceManager.GetString("LOOP_3_NAME", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_DETECTION_TYPE {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_DETECTION_TYPE", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_DETECTION_TYPE_MOTION {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_DETECTION_TYPE_MOTION", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_DETECTION_TYPE_NOT_DEFINED {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_DETECTION_TYPE_NOT_DEFINED", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_DETECTION_TYPE_PRESENCE {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_DETECTION_TYPE_PRESENCE", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_DETECTION_TYPE_PROTECTION {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_DETECTION_TYPE_PROTECTION", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_DIRECTION_TRIGGER {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_DIRECTION_TRIGGER", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_DIRECTION_TYPE {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_DIRECTION_TYPE", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_EDIT_LOOP {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_EDIT_LOOP", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_HOLDTIME {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_HOLDTIME", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_IMMUNITY {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_IMMUNITY", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_LOOP_ACTIVATION {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_LOOP_ACTIVATION", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_MAX_PRESENCE_TIME {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_MAX_PRESENCE_TIME", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_MAX_PROTECTION_TIME {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_MAX_PROTECTION_TIME", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_MAXIMUM_STOP_TIME {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_MAXIMUM_STOP_TIME", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_MIN_PRESENCE_TIME {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_MIN_PRESENCE_TIME", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_OUTPUT_CONTROL {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_OUTPUT_CONTROL", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_OUTPUT_LOGIC {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_OUTPUT_LOGIC", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_PARK_MODE {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_PARK_MODE", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_PROTECTIVE_SENSITIVITY {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_PROTECTIVE_SENSITIVITY", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_RESET_LOOP {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_RESET_LOOP", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_SELECT_DETECTION_TYPE {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_SELECT_DETECTION_TYPE", resourceCulture);
            }
        }
        
        public static string LOOP_CONFIG_TARGET_TYPE {
            get {
                return ResourceManager.GetString("LOOP_CONFIG_TARGET_TYPE", resourceCulture);
            }
        }
        
        public static string LOOP_DATA_DEPTH {
            get {
                return ResourceManager.GetString("LOOP_DATA_DEPTH", resourceCulture);
            }
        }
        
        public static string LOOP_DATA_WIDTH {
            get {
                return ResourceManager.GetString("LOOP_DATA_WIDTH", resourceCulture);
            }
        }
        
        public static string LOOP_DATA_X_OFFSET {
            get {
                return ResourceManager.GetString("LOOP_DATA_X_OFFSET", resourceCulture);
            }
        }
        
        public static string LOOP_DATA_Y_OFFSET {
            get {
                return ResourceManager.GetString("LOOP_DATA_Y_OFFSET", resourceCulture);
            }
        }
        
        public static string LOOP_EDIT_CHANGE_TAB_MESSAGE {
            get {
                return ResourceManager.GetString("LOOP_EDIT_CHANGE_TAB_MESSAGE", resourceCulture);
            }
        }
        
        public static string LOOP_EDIT_CHANGE_TAB_MESSAGE_TITLE {
            get {
                return ResourceManager.GetString("LOOP_EDIT_CHANGE_TAB_MESSAGE_TITLE", resourceCulture);
            }
        }
        
        public static string LOOP_STATUS_ACTIVE {
            get {
                return ResourceManager.GetString("LOOP_STATUS_ACTIVE", resourceCulture);
            }
        }
        
        public static string LOOP_STATUS_INACTIVE {
            get {
                return ResourceManager.GetString("LOOP_STATUS_INACTIVE", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_CONFIGURATION_MANUAL {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_CONFIGURATION_MANUAL", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_CONFIGURATION_STATIC {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_CONFIGURATION_STATIC", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_CONFIGURATION_WALK {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_CONFIGURATION_WALK", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_DONE {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_DONE", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_LOOP_SELECTION {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_LOOP_SELECTION", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_LOOP_TYPE_SELECTION {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_LOOP_TYPE_SELECTION", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_RESTART {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_RESTART", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_STATIC_IN_PROGRESS {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_STATIC_IN_PROGRESS", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_STATIC_TEXT {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_STATIC_TEXT", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_WALK_IN_PROGRESS {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_WALK_IN_PROGRESS", resourceCulture);
            }
        }
        
        public static string LOOP_TEACH_IN_WALK_TEXT {
            get {
                return ResourceManager.GetString("LOOP_TEACH_IN_WALK_TEXT", resourceCulture);
            }
        }
        
        public static string LOOP_UPDATE_TITLE {
            get {
                return ResourceManager.GetString("LOOP_UPDATE_TITLE", resourceCulture);
            }
        }
        
        public static string LOOP_VIEWER_OPTIONS_FLIP_VIEWER {
            get {
                return ResourceManager.GetString("LOOP_VIEWER_OPTIONS_FLIP_VIEWER", resourceCulture);
            }
        }
        
        public static string LOOP_VIEWER_OPTIONS_OBJECT_DISPLAY {
            get {
                return ResourceManager.GetString("LOOP_VIEWER_OPTIONS_OBJECT_DISPLAY", resourceCulture);
            }
        }
        
        public static string LOOP_VIEWER_OPTIONS_SHOW_ACTIVE_LOOPS {
            get {
                return ResourceManager.GetString("LOOP_VIEWER_OPTIONS_SHOW_ACTIVE_LOOPS", resourceCulture);
            }
        }
        
        public static string LOOP_VIEWER_OPTIONS_SHOW_INITIAL_LOOP {
            get {
                return ResourceManager.GetString("LOOP_VIEWER_OPTIONS_SHOW_INITIAL_LOOP", resourceCulture);
            }
        }
        
        public static string LOOP_VIEWER_OPTIONS_SHOW_YAW_ANGLE {
            get {
                return ResourceManager.GetString("LOOP_VIEWER_OPTIONS_SHOW_YAW_ANGLE", resourceCulture);
            }
        }
        
        public static string LOOP_VIEWER_OPTIONS_SHOW_YAW_ANGLE_ZONES {
            get {
                return ResourceManager.GetString("LOOP_VIEWER_OPTIONS_SHOW_YAW_ANGLE_ZONES", resourceCulture);
            }
        }
        
        public static string MENU_BLUETOOTH_PASSWORD {
            get {
                return ResourceManager.GetString("MENU_BLUETOOTH_PASSWORD", resourceCulture);
            }
        }
        
        public static string MENU_CONFIGURE_LOOPS {
            get {
                return ResourceManager.GetString("MENU_CONFIGURE_LOOPS", resourceCulture);
            }
        }
        
        public static string MENU_FACTORY_RESET {
            get {
                return ResourceManager.GetString("MENU_FACTORY_RESET", resourceCulture);
            }
        }
        
        public static string MENU_FAVORITES {
            get {
                return ResourceManager.GetString("MENU_FAVORITES", resourceCulture);
            }
        }
        
        public static string MENU_GENERAL_INFOS {
            get {
                return ResourceManager.GetString("MENU_GENERAL_INFOS", resourceCulture);
            }
        }
        
        public static string MENU_LED_INTENSITY {
            get {
                return ResourceManager.GetString("MENU_LED_INTENSITY", resourceCulture);
            }
        }
        
        public static string MENU_LOOPS {
            get {
                return ResourceManager.GetString("MENU_LOOPS", resourceCulture);
            }
        }
        
        public static string MENU_LOOPS_RESET {
            get {
                return ResourceManager.GetString("MENU_LOOPS_RESET", resourceCulture);
            }
        }
        
        public static string MENU_SERVICE_MODE {
            get {
                return ResourceManager.GetString("MENU_SERVICE_MODE", resourceCulture);
            }
        }
        
        public static string MENU_TEACH_IN {
            get {
                return ResourceManager.GetString("MENU_TEACH_IN", resourceCulture);
            }
        }
        
        public static string NOTIFICATION_NONE {
            get {
                return ResourceManager.GetString("NOTIFICATION_NONE", resourceCulture);
            }
        }
        
        public static string NOTIFICATION_TITLE {
            get {
                return ResourceManager.GetString("NOTIFICATION_TITLE", resourceCulture);
            }
        }
        
        public static string ONBOARDING_EASE_CONFIG {
            get {
                return ResourceManager.GetString("ONBOARDING_EASE_CONFIG", resourceCulture);
            }
        }
        
        public static string ONBOARDING_EASE_CONFIG_LIST_1 {
            get {
                return ResourceManager.GetString("ONBOARDING_EASE_CONFIG_LIST_1", resourceCulture);
            }
        }
        
        public static string ONBOARDING_EASE_CONFIG_LIST_2 {
            get {
                return ResourceManager.GetString("ONBOARDING_EASE_CONFIG_LIST_2", resourceCulture);
            }
        }
        
        public static string ONBOARDING_EASE_CONFIG_LIST_3 {
            get {
                return ResourceManager.GetString("ONBOARDING_EASE_CONFIG_LIST_3", resourceCulture);
            }
        }
        
        public static string ONBOARDING_SMART_TEACHIN {
            get {
                return ResourceManager.GetString("ONBOARDING_SMART_TEACHIN", resourceCulture);
            }
        }
        
        public static string ONBOARDING_SMART_TEACHIN_LIST_1 {
            get {
                return ResourceManager.GetString("ONBOARDING_SMART_TEACHIN_LIST_1", resourceCulture);
            }
        }
        
        public static string ONBOARDING_SMART_TEACHIN_LIST_2 {
            get {
                return ResourceManager.GetString("ONBOARDING_SMART_TEACHIN_LIST_2", resourceCulture);
            }
        }
        
        public static string ONBOARDING_SMART_TEACHIN_LIST_3 {
            get {
                return ResourceManager.GetString("ONBOARDING_SMART_TEACHIN_LIST_3", resourceCulture);
            }
        }
        
        public static string OTHER_NAME {
            get {
                return ResourceManager.GetString("OTHER_NAME", resourceCulture);
            }
        }
        
        public static string OUTPUT_LOGIC_FREQ {
            get {
                return ResourceManager.GetString("OUTPUT_LOGIC_FREQ", resourceCulture);
            }
        }
        
        public static string OUTPUT_LOGIC_NC {
            get {
                return ResourceManager.GetString("OUTPUT_LOGIC_NC", resourceCulture);
            }
        }
        
        public static string OUTPUT_LOGIC_NO {
            get {
                return ResourceManager.GetString("OUTPUT_LOGIC_NO", resourceCulture);
            }
        }
        
        public static string OUTPUT_LOGIC_NORMALLY_ENERGIZED {
            get {
                return ResourceManager.GetString("OUTPUT_LOGIC_NORMALLY_ENERGIZED", resourceCulture);
            }
        }
        
        public static string OUTPUT_LOGIC_NORMALLY_UNERGIZED {
            get {
                return ResourceManager.GetString("OUTPUT_LOGIC_NORMALLY_UNERGIZED", resourceCulture);
            }
        }
        
        public static string OUTPUT_LOGIC_PULSE_AT_ENTRY {
            get {
                return ResourceManager.GetString("OUTPUT_LOGIC_PULSE_AT_ENTRY", resourceCulture);
            }
        }
        
        public static string OUTPUT_LOGIC_PULSE_AT_EXIT {
            get {
                return ResourceManager.GetString("OUTPUT_LOGIC_PULSE_AT_EXIT", resourceCulture);
            }
        }
        
        public static string OUTPUT_LOGIC_PULSED {
            get {
                return ResourceManager.GetString("OUTPUT_LOGIC_PULSED", resourceCulture);
            }
        }
        
        public static string OUTPUT_LOGIC_PULSES_AT_ENTRY {
            get {
                return ResourceManager.GetString("OUTPUT_LOGIC_PULSES_AT_ENTRY", resourceCulture);
            }
        }
        
        public static string PARK_MODE_ACTIVATION {
            get {
                return ResourceManager.GetString("PARK_MODE_ACTIVATION", resourceCulture);
            }
        }
        
        public static string PARK_MODE_CLOSING {
            get {
                return ResourceManager.GetString("PARK_MODE_CLOSING", resourceCulture);
            }
        }
        
        public static string PARK_MODE_WRONG_SETUP_MESSAGE {
            get {
                return ResourceManager.GetString("PARK_MODE_WRONG_SETUP_MESSAGE", resourceCulture);
            }
        }
        
        public static string PASSWORD_CONFIRM_NEW_PASSWORD {
            get {
                return ResourceManager.GetString("PASSWORD_CONFIRM_NEW_PASSWORD", resourceCulture);
            }
        }
        
        public static string PASSWORD_NEW_PASSWORD {
            get {
                return ResourceManager.GetString("PASSWORD_NEW_PASSWORD", resourceCulture);
            }
        }
        
        public static string PASSWORD_SET_BLE_PASSWORD {
            get {
                return ResourceManager.GetString("PASSWORD_SET_BLE_PASSWORD", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_NOT_GRANTED {
            get {
                return ResourceManager.GetString("PERMISSIONS_NOT_GRANTED", resourceCulture);
            }
        }
        
        public static string POPUP_MESSAGE_ARE_YOU_SURE_DEFAULT_VALUE {
            get {
                return ResourceManager.GetString("POPUP_MESSAGE_ARE_YOU_SURE_DEFAULT_VALUE", resourceCulture);
            }
        }
        
        public static string POPUP_MESSAGE_CHANGE_BLE_PASSWORD_CONFIRMATION {
            get {
                return ResourceManager.GetString("POPUP_MESSAGE_CHANGE_BLE_PASSWORD_CONFIRMATION", resourceCulture);
            }
        }
        
        public static string POPUP_MESSAGE_CHANGE_BLE_PASSWORD_IOS {
            get {
                return ResourceManager.GetString("POPUP_MESSAGE_CHANGE_BLE_PASSWORD_IOS", resourceCulture);
            }
        }
        
        public static string POPUP_MESSAGE_DISABLE_LOOP_CONFIRMATION {
            get {
                return ResourceManager.GetString("POPUP_MESSAGE_DISABLE_LOOP_CONFIRMATION", resourceCulture);
            }
        }
        
        public static string POPUP_MESSAGE_DISCONNECTION {
            get {
                return ResourceManager.GetString("POPUP_MESSAGE_DISCONNECTION", resourceCulture);
            }
        }
        
        public static string POPUP_MESSAGE_ENSURE_CHANGES_SAVED {
            get {
                return ResourceManager.GetString("POPUP_MESSAGE_ENSURE_CHANGES_SAVED", resourceCulture);
            }
        }
        
        public static string POPUP_MESSAGE_REFRESH_UPDATES_NOT_SAVED_CONFIRMATION {
            get {
                return ResourceManager.GetString("POPUP_MESSAGE_REFRESH_UPDATES_NOT_SAVED_CONFIRMATION", resourceCulture);
            }
        }
        
        public static string POPUP_MESSAGE_VALIDATE_MODIFICATIONS {
            get {
                return ResourceManager.GetString("POPUP_MESSAGE_VALIDATE_MODIFICATIONS", resourceCulture);
            }
        }
        
        public static string SERVICE_MODE_ACTIVATED_MESSAGE {
            get {
                return ResourceManager.GetString("SERVICE_MODE_ACTIVATED_MESSAGE", resourceCulture);
            }
        }
        
        public static string SERVICE_MODE_TEXT {
            get {
                return ResourceManager.GetString("SERVICE_MODE_TEXT", resourceCulture);
            }
        }
        
        public static string SETTINGS_TITLE {
            get {
                return ResourceManager.GetString("SETTINGS_TITLE", resourceCulture);
            }
        }
        
        public static string TARGET_TYPE_ALL {
            get {
                return ResourceManager.GetString("TARGET_TYPE_ALL", resourceCulture);
            }
        }
        
        public static string TARGET_TYPE_BIKE {
            get {
                return ResourceManager.GetString("TARGET_TYPE_BIKE", resourceCulture);
            }
        }
        
        public static string TARGET_TYPE_CAR {
            get {
                return ResourceManager.GetString("TARGET_TYPE_CAR", resourceCulture);
            }
        }
        
        public static string TARGET_TYPE_MOTO {
            get {
                return ResourceManager.GetString("TARGET_TYPE_MOTO", resourceCulture);
            }
        }
        
        public static string TARGET_TYPE_PEDESTRIAN {
            get {
                return ResourceManager.GetString("TARGET_TYPE_PEDESTRIAN", resourceCulture);
            }
        }
        
        public static string TARGET_TYPE_TRUCK {
            get {
                return ResourceManager.GetString("TARGET_TYPE_TRUCK", resourceCulture);
            }
        }
        
        public static string TARGET_TYPE_TWO_WHEELER {
            get {
                return ResourceManager.GetString("TARGET_TYPE_TWO_WHEELER", resourceCulture);
            }
        }
        
        public static string TEACH_IN_BARRIER_SHOULD_BE_OPEN {
            get {
                return ResourceManager.GetString("TEACH_IN_BARRIER_SHOULD_BE_OPEN", resourceCulture);
            }
        }
        
        public static string TEACH_IN_BOOM_TEXT {
            get {
                return ResourceManager.GetString("TEACH_IN_BOOM_TEXT", resourceCulture);
            }
        }
        
        public static string TEACH_IN_CLEAR_FIELD_TEXT {
            get {
                return ResourceManager.GetString("TEACH_IN_CLEAR_FIELD_TEXT", resourceCulture);
            }
        }
        
        public static string TEACH_IN_CLEAR_FIELD_TITLE {
            get {
                return ResourceManager.GetString("TEACH_IN_CLEAR_FIELD_TITLE", resourceCulture);
            }
        }
        
        public static string TEACH_IN_CLEAR_ZONE {
            get {
                return ResourceManager.GetString("TEACH_IN_CLEAR_ZONE", resourceCulture);
            }
        }
        
        public static string TEACH_IN_CLOSED_BARRIER_CONFIRMATION {
            get {
                return ResourceManager.GetString("TEACH_IN_CLOSED_BARRIER_CONFIRMATION", resourceCulture);
            }
        }
        
        public static string TEACH_IN_CLOSED_BARRIER_TEXT {
            get {
                return ResourceManager.GetString("TEACH_IN_CLOSED_BARRIER_TEXT", resourceCulture);
            }
        }
        
        public static string TEACH_IN_COMPLETING_TEACH_IN {
            get {
                return ResourceManager.GetString("TEACH_IN_COMPLETING_TEACH_IN", resourceCulture);
            }
        }
        
        public static string TEACH_IN_EDGE_POSITIONING_START_TEXT {
            get {
                return ResourceManager.GetString("TEACH_IN_EDGE_POSITIONING_START_TEXT", resourceCulture);
            }
        }
        
        public static string TEACH_IN_EDGE_POSITIONING_SUCCESS {
            get {
                return ResourceManager.GetString("TEACH_IN_EDGE_POSITIONING_SUCCESS", resourceCulture);
            }
        }
        
        public static string TEACH_IN_ELEMENT_ON_BOOM_CONFIRMATION {
            get {
                return ResourceManager.GetString("TEACH_IN_ELEMENT_ON_BOOM_CONFIRMATION", resourceCulture);
            }
        }
        
        public static string TEACH_IN_ERROR_GLOBAL {
            get {
                return ResourceManager.GetString("TEACH_IN_ERROR_GLOBAL", resourceCulture);
            }
        }
        
        public static string TEACH_IN_ERROR_START {
            get {
                return ResourceManager.GetString("TEACH_IN_ERROR_START", resourceCulture);
            }
        }
        
        public static string TEACH_IN_IN_POSITION {
            get {
                return ResourceManager.GetString("TEACH_IN_IN_POSITION", resourceCulture);
            }
        }
        
        public static string TEACH_IN_MANUAL_UPDATE_REFERENCE_VALUES {
            get {
                return ResourceManager.GetString("TEACH_IN_MANUAL_UPDATE_REFERENCE_VALUES", resourceCulture);
            }
        }
        
        public static string TEACH_IN_MANUALLY_UPDATE_TITLE {
            get {
                return ResourceManager.GetString("TEACH_IN_MANUALLY_UPDATE_TITLE", resourceCulture);
            }
        }
        
        public static string TEACH_IN_OPEN_BARRIER_CONFIRMATION {
            get {
                return ResourceManager.GetString("TEACH_IN_OPEN_BARRIER_CONFIRMATION", resourceCulture);
            }
        }
        
        public static string TEACH_IN_OPEN_BARRIER_TEXT {
            get {
                return ResourceManager.GetString("TEACH_IN_OPEN_BARRIER_TEXT", resourceCulture);
            }
        }
        
        public static string TEACH_IN_OUTPUTS {
            get {
                return ResourceManager.GetString("TEACH_IN_OUTPUTS", resourceCulture);
            }
        }
        
        public static string TEACH_IN_OUTPUTS_CONFIRM_MESSAGE {
            get {
                return ResourceManager.GetString("TEACH_IN_OUTPUTS_CONFIRM_MESSAGE", resourceCulture);
            }
        }
        
        public static string TEACH_IN_OUTPUTS_OUT1 {
            get {
                return ResourceManager.GetString("TEACH_IN_OUTPUTS_OUT1", resourceCulture);
            }
        }
        
        public static string TEACH_IN_OUTPUTS_OUT2 {
            get {
                return ResourceManager.GetString("TEACH_IN_OUTPUTS_OUT2", resourceCulture);
            }
        }
        
        public static string TEACH_IN_OUTPUTS_OUT3 {
            get {
                return ResourceManager.GetString("TEACH_IN_OUTPUTS_OUT3", resourceCulture);
            }
        }
        
        public static string TEACH_IN_START {
            get {
                return ResourceManager.GetString("TEACH_IN_START", resourceCulture);
            }
        }
        
        public static string TEACH_IN_SUCCESS {
            get {
                return ResourceManager.GetString("TEACH_IN_SUCCESS", resourceCulture);
            }
        }
        
        public static string TEACH_IN_WAIT_WHILE_ANALYZE {
            get {
                return ResourceManager.GetString("TEACH_IN_WAIT_WHILE_ANALYZE", resourceCulture);
            }
        }
        
        public static string TEACH_IN_WAIT_WHILE_ANALYZE_SUCCESS {
            get {
                return ResourceManager.GetString("TEACH_IN_WAIT_WHILE_ANALYZE_SUCCESS", resourceCulture);
            }
        }
        
        public static string TEACH_IN_WAIT_WHILE_EDGE_POSITIONING {
            get {
                return ResourceManager.GetString("TEACH_IN_WAIT_WHILE_EDGE_POSITIONING", resourceCulture);
            }
        }
        
        public static string TEACH_IN_YAW_ANGLE_TEXT {
            get {
                return ResourceManager.GetString("TEACH_IN_YAW_ANGLE_TEXT", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_ANTI_MASKING {
            get {
                return ResourceManager.GetString("TEST_CONFIG_ANTI_MASKING", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_BACKGROUND_ADAPTATIONS {
            get {
                return ResourceManager.GetString("TEST_CONFIG_BACKGROUND_ADAPTATIONS", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_BOOM_FILTER_IMMUNITY {
            get {
                return ResourceManager.GetString("TEST_CONFIG_BOOM_FILTER_IMMUNITY", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_INPUT_LOGIC {
            get {
                return ResourceManager.GetString("TEST_CONFIG_INPUT_LOGIC", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_INPUT_LOGIC_HIGH {
            get {
                return ResourceManager.GetString("TEST_CONFIG_INPUT_LOGIC_HIGH", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_INPUT_LOGIC_LOW {
            get {
                return ResourceManager.GetString("TEST_CONFIG_INPUT_LOGIC_LOW", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_INPUT_MODE {
            get {
                return ResourceManager.GetString("TEST_CONFIG_INPUT_MODE", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_INPUT_RESPONSE {
            get {
                return ResourceManager.GetString("TEST_CONFIG_INPUT_RESPONSE", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_INPUT_RESPONSE_OUT1 {
            get {
                return ResourceManager.GetString("TEST_CONFIG_INPUT_RESPONSE_OUT1", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_INPUT_RESPONSE_OUT2 {
            get {
                return ResourceManager.GetString("TEST_CONFIG_INPUT_RESPONSE_OUT2", resourceCulture);
            }
        }
        
        public static string TEST_CONFIG_INPUT_RESPONSE_OUT3 {
            get {
                return ResourceManager.GetString("TEST_CONFIG_INPUT_RESPONSE_OUT3", resourceCulture);
            }
        }
        
        public static string TITLE_BLUETOOTH_PASSWORD {
            get {
                return ResourceManager.GetString("TITLE_BLUETOOTH_PASSWORD", resourceCulture);
            }
        }
        
        public static string TITLE_HOME {
            get {
                return ResourceManager.GetString("TITLE_HOME", resourceCulture);
            }
        }
        
        public static string TITLE_TEACH_IN {
            get {
                return ResourceManager.GetString("TITLE_TEACH_IN", resourceCulture);
            }
        }
        
        public static string UNEXPECTED_ERROR_MESSAGE {
            get {
                return ResourceManager.GetString("UNEXPECTED_ERROR_MESSAGE", resourceCulture);
            }
        }
        
        public static string UNEXPECTED_ERROR_TITLE {
            get {
                return ResourceManager.GetString("UNEXPECTED_ERROR_TITLE", resourceCulture);
            }
        }
        
        public static string URL_CONDITION_OF_USE {
            get {
                return ResourceManager.GetString("URL_CONDITION_OF_USE", resourceCulture);
            }
        }
        
        public static string URL_FAQ {
            get {
                return ResourceManager.GetString("URL_FAQ", resourceCulture);
            }
        }
        
        public static string URL_PRIVACY_POLICY {
            get {
                return ResourceManager.GetString("URL_PRIVACY_POLICY", resourceCulture);
            }
        }
        
        public static string URL_USERGUIDE {
            get {
                return ResourceManager.GetString("URL_USERGUIDE", resourceCulture);
            }
        }
        
        public static string VIEWER_PAGE_DATA_LOADING {
            get {
                return ResourceManager.GetString("VIEWER_PAGE_DATA_LOADING", resourceCulture);
            }
        }
        
        public static string VIEWER_PAGE_EDIT_DIMENSIONS {
            get {
                return ResourceManager.GetString("VIEWER_PAGE_EDIT_DIMENSIONS", resourceCulture);
            }
        }
        
        public static string VIEWER_PAGE_POPUP_EDIT_CONFIGURATION {
            get {
                return ResourceManager.GetString("VIEWER_PAGE_POPUP_EDIT_CONFIGURATION", resourceCulture);
            }
        }
        
        public static string VIEWER_PAGE_POPUP_EDIT_DIMENSIONS {
            get {
                return ResourceManager.GetString("VIEWER_PAGE_POPUP_EDIT_DIMENSIONS", resourceCulture);
            }
        }
        
        public static string VIEWER_PAGE_POPUP_LOOP_DETAILS {
            get {
                return ResourceManager.GetString("VIEWER_PAGE_POPUP_LOOP_DETAILS", resourceCulture);
            }
        }
        
        public static string VIEWER_PAGE_POPUP_LOOP_NAME {
            get {
                return ResourceManager.GetString("VIEWER_PAGE_POPUP_LOOP_NAME", resourceCulture);
            }
        }
        
        public static string VIEWER_PAGE_POPUP_LOOP_STATUS {
            get {
                return ResourceManager.GetString("VIEWER_PAGE_POPUP_LOOP_STATUS", resourceCulture);
            }
        }
        
        public static string VIEWER_PAGE_TITLE {
            get {
                return ResourceManager.GetString("VIEWER_PAGE_TITLE", resourceCulture);
            }
        }
        
        public static string VIEWER_SCALE {
            get {
                return ResourceManager.GetString("VIEWER_SCALE", resourceCulture);
            }
        }
        
        public static string VIEWER_WIRE {
            get {
                return ResourceManager.GetString("VIEWER_WIRE", resourceCulture);
            }
        }
    }
}
