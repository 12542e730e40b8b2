/*
 * Describes one decoded sensor event-log record: the device, the raw error id, an occurrence count
 * and its age in days. Date and Error are derived on each read and are not stored. Error maps the
 * raw id onto SensorEventLogError and falls back to Unknown for ids the enum does not define.
 */
namespace QUAVOVIK.Teldabex.Diagnostics.EventLogs
{
    public class SensorEventLog
    {
        public byte Device { get; set; }
        public UInt16 ErrorIdentifier { get; set; }
        public Byte Count { get; set; }
        public UInt16 Days { get; set; }
        /// <summary>
        /// Counts back Days from the current UTC time and keeps only the date part, so the result
        /// moves with the clock. For example, Days = 3 read on the 10th gives midnight of the 7th.
        /// </summary>
        public DateTime Date
        {
            get
            {
                var date = DateTime.UtcNow;
                 date = date.AddDays(-Days);
                return date.Date;
            }
        }
        /// <summary>
        /// Checks the raw id against the enum's defined values before casting. For example, 127 is
        /// not defined and gives Unknown, while 0 gives None.
        /// </summary>
        public SensorEventLogError Error
        {
            get
            {
                if (!Enum.IsDefined(typeof(SensorEventLogError), ErrorIdentifier))
                    return SensorEventLogError.Unknown;

                return (SensorEventLogError)ErrorIdentifier;
            }
        }

    }

    /// <summary>
    /// The UInt16 base matches ErrorIdentifier, which the Enum.IsDefined check in Error relies on.
    /// </summary>
    public enum SensorEventLogError : UInt16
    {
        None = 0,
        /// <summary>
        /// Alias of None with the same value 0, so the two compare equal.
        /// </summary>
        NoError = None,
        /// <summary>
        /// An id of 1 and any undefined id both come out of Error as Unknown, so they cannot be
        /// told apart.
        /// </summary>
        Unknown = 1,
        CPU_Register = 101,
        CPU_FLASHCRC = 102,
        CPU_RAMADD = 103,
        CPU_ABRAHAM = 104,
        CPU_CLOCK = 105,
        CPU_FLOWRTOS = 106,
        CPU_FLOWISR = 107,
        CPU_PC = 108,
        CPU_WDG = 109,
        MEM_CPU_SDATA = 110,
        NTC = 111,
        Five_V = 112,
        STARTUP = 113,
        LSRVLT = 114,
        APDVLT = 115,
        TDCPARAM = 116,
        TDCREFDIST = 117,
        TDCREFPW = 118,
        TDCCALDIST = 119,
        TDCCALPW = 120,
        FBKDIST = 121,
        FBKPW = 122,
        BUFOVR = 123,
        MOTOR = 124,
        FORK = 125,
        PWM = 126,
        DRUMTYPE = 128,
        VREF = 129,
        VNR_RANGE = 201,
        NTC_RANGE = 202,
        COM = 301,
        COM_CAN_NMT_STATE = 310,
        COM_CAN_HB_TIME = 311,
        COM_CAN_SDO_ACCESS = 312,
        COM_CAN_PASSWORD = 313,
        COM_CAN_IDENTITY = 314,
        COM_CAN_NODEID_CONFLICT = 315,
        COM_CAN_INVALID_NB_NODES = 316,
        COM_CAN_UNSUPPORTED_NB_NODES = 317,
        COM_CAN_LSS = 318,
        COM_CAN_CFG_CHANNEL = 319,
        COM_CAN_DOUBLE_MASTER = 320,
        BACKGROUND = 401,
        MASKING = 402,
        PERMANENT_DETECTION_OPENING = 405,
        PERMANENT_DETECTION_SAFETY = 406,
        PERMANENT_DETECTION_SSS = 407,
        PERMANENT_DETECTION_AUXILIARY_FUNCTION = 408,
        PERMANENT_MONITORING_SAFETY_INPUT = 409,
        PERMANENT_MONITORING_SSS_INPUT = 410,
        LEARNING_DOOR = 503,
        LEARNING_ENV = 504,
        LEARNING_ENV_GHOST_SUCCESS = 505,
        LEARNING_ENV_GHOST_FAILED = 506,
        LEARNING_ERROR_HEIGHT = 507,
        LEARNING_ERROR_WIDTH = 508,
        LEARNING_ERROR_DOOR_TRACKING = 509,
        LEARNING_ERROR_TIMEOUT = 510,
        LEARNING_ERROR_CURTAIN = 511,
        CAT3 = 601,
        LAERNING_WARNING_CURTAIN = 605,
        LEARNING_WARNING_NO_DOOR = 606,
        LEARNING_WARNING_PEER = 607,
        HYP_TX = 701,
        HYP_OUT = 702,
        MEM_CPU_INVALID = 999,

    }
}
