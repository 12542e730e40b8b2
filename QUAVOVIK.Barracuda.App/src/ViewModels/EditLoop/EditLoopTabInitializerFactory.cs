/*
 * Chooses the loop tab initializer by the session's current firmware version: at or above the
 * threshold gets the new implementation, below it the old.
 */
using QUAVOVIK.Barracuda.Logic.User;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop
{
    public static class EditLoopTabInitializerFactory
    {
        public static IEditLoopTabInitializer GetTabInitializer()
        {

            if (AppSessionContext.CurrentFirmwareVersion >= 42)
                return new EditLoopTabInitializerNew();
            else
                return new EditLoopTabInitializerOld();
        }
    }
}
