namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopOutputControl : byte
{
    /// <summary>
    /// The control type is off, this sensor's detection is not taken in to account
    /// </summary>
    Off = 0,

    /// <summary>
    /// When the control type is on, the activity of the sensor is always taken in to account
    /// </summary>
    On = 1,

    /// <summary>
    /// When the control type is on, the sensor checks the activation state on power on. If the sensor was powered on and the speed input
    /// is activated the control type is automatically set to on and the activity of the sensor will always be taken in to account. 
    /// On the other hand, if the speed input is deactivated, the speed control type will be automatically set to off and the activity
    /// of the sensor will not be taken in to account.
    /// </summary>
    Auto = 2,
    Pulse = 16,
}
