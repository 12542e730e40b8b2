/*
 * Create and delete codes for four virtual push buttons: button n is created by 2n − 1 and deleted
 * by 2n, e.g. button 3 uses 0x05 to create and 0x06 to delete.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum VirtualPushButtonAction : byte
{
    CreateOne = 0x01,
    DeleteOne = 0x02,
    CreateTwo = 0x03,
    DeleteTwo = 0x04,
    CreateThree = 0x05,
    DeleteThree = 0x06,
    CreateFour = 0x07,
    DeleteFour = 0x08,
    /// <summary>
    /// The long names are aliases of the same eight codes.
    /// </summary>
    NewVirtualPushButton_1 = CreateOne,
    DeleteVirtualPushButton_1 = DeleteOne,
    NewVirtualPushButton_2 = CreateTwo,
    DeleteVirtualPushButton_2 = DeleteTwo,
    NewVirtualPushButton_3 = CreateThree,
    DeleteVirtualPushButton_3 = DeleteThree,
    NewVirtualPushButton_4 = CreateFour,
    DeleteVirtualPushButton_4 = DeleteFour,
    /// <summary>
    /// All at 0x10 lies outside the paired range above.
    /// </summary>
    All = 0x10,
}
