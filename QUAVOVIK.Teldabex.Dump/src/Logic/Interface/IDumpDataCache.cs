using QUAVOVIK.Teldabex.Dump.Domain;
using QUAVOVIK.Teldabex.Domain.Dump;

namespace QUAVOVIK.Teldabex.Dump.Logic.Interface
{
    public interface IDumpDataCache
    {
        Task<bool> Initialize(ushort? currentFirmwareVersion);

        /// <summary>
        /// Get a dump data from the target param
        /// </summary>
        /// <param name="userParameter"></param>
        /// <returns> A <see cref="DumpData"/> object </returns>
        Task<DumpData> GetDumpData(UserParameter userParameter, bool force = false);

        /// <summary>
        /// Get a dump data from the target param
        /// </summary>
        /// <param name="userParameters"></param>
        /// <param name="force"></param>
        /// <returns> A <see cref="List{DumpData}"/> object </returns>
        Task<List<DumpData>> GetDumpData(List<UserParameter> userParameters, bool force = false);

        /// <summary>
        /// Checks if the BIT is within the EnabledBits of the user parameter
        /// </summary>
        /// <param name="userParameter"></param>
        /// <returns>Returns true is the input value is in 'enabled' state</returns>
        /// <see cref="IsParamEnabled"/>
        Task<bool> IsParamEnabled(UserParameter userParameter, bool force = false);

        /// <summary>
        /// Checks if the BIT is within the IsSafety BITS
        /// </summary>
        /// <param name="userParameter"></param>
        /// <returns>Returns true is the input value is in 'safety' state</returns>
        /// <see cref="IsParamEnabled"/>
        Task<bool> IsSafety(UserParameter userParameter, bool force = false);

        /// <summary>
        /// Get valid enum values for a parameter by checking EnabledBits in dump data
        /// </summary>
        /// <typeparam name="T">Enum type</typeparam>
        /// <param name="userParameter">User parameter</param>
        /// <param name="force">Force refresh from dump</param>
        /// <returns>List of valid enum values based on EnabledBits bitmask</returns>
        Task<List<T>> GetValidEnumValuesFromDumpData<T>(UserParameter userParameter, bool force = false) where T : Enum;
    }
}
