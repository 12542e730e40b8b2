namespace QUAVOVIK.Barracuda.Logic.Clean
{
    /// <summary>
    /// Global static cleaner that empties all data from registered ISensorCleanable components.
    /// </summary>
    public static class SensorDataCleaner
    {
        /// <summary>
        /// All components registered for data cleaning.
        /// </summary>
        private static readonly List<ISensorCleanable> Cleanables = new();

        /// <summary>
        /// Register an ISensorCleanable component.
        /// </summary>
        public static void Register(ISensorCleanable cleanable)
        {
            if (cleanable == null)
                return;

            Cleanables.Add(cleanable);
        }

        /// <summary>
        /// Clean all data from all registered components and reset the list.
        /// </summary>
        public static void CleanAll()
        {
            foreach (var cleanable in Cleanables)
            {
                cleanable?.CleanDataFromSensor();
            }

            // Empty the list of already cleaned components
            Cleanables.Clear();
        }
    }
}
