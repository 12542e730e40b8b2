/*
 * Photo picker choices: none, photo gallery or camera.
 */
namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.PhotoManagement
{
    internal enum PhotoPickerActionType
    {
        None = 0,
        PhotoGallery = 1,
        Camera = 2
    }
}
