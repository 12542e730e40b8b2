namespace QUAVOVIK.Teldabex.App.Models
{
    /// <summary>
    /// Opening mode for the navigation menu
    /// </summary>
    public enum NavigationMenuOpeningMode
    {
        /// <summary>
        /// Unknown mode
        /// </summary>
        Unknown,

        /// <summary>
        /// Open the menu using the full screen height
        /// </summary>
        Full,

        /// <summary>
        /// Open the menu as in the User not connected case
        /// </summary>
        UserNotConnected,

        /// <summary>
        /// Open the menu as in the User connected, sensor not connected case
        /// </summary>
        UserConnectedSensorNotConnected
    }
}
