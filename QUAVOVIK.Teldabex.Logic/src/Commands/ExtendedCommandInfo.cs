/*
 * Extends the base command description (index, sub-index, read data type) with three settings:
 * which directions the command may be used in, whether it appears in favorites, and an optional
 * linked user parameter. Without arguments for those, a command is read-write and included in
 * favorites.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.Teldabex.Domain.Dump;

namespace QUAVOVIK.Teldabex.Logic.Commands;

public class ExtendedCommandInfo : CommandInfo
{
    /// <summary>
    /// relatedUserParameter may be null when no user parameter is attached.
    /// </summary>
    public ExtendedCommandInfo(UserParameter? relatedUserParameter, ushort index, byte subIndex, Type readDataType,
        ExtendedCommunicationAction communicationAction = ExtendedCommunicationAction.ReadWrite,
        bool includedInFavorites = true) : base(index, subIndex, readDataType)
    {
        RelatedUserParameter = relatedUserParameter;
        CommunicationAction = communicationAction;
        IncludedInFavorites = includedInFavorites;
    }

    public ExtendedCommunicationAction CommunicationAction { get; set; }
    public bool IncludedInFavorites { get; set; }
    
    public UserParameter? RelatedUserParameter
    {
        get; set;        
    }
}
