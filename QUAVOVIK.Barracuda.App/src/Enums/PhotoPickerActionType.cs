/*
 * Photo picker choices numbered 0 to 2; zero is None, the default for unset values.
 */
namespace QUAVOVIK.Barracuda.App.Enums;

public enum PhotoPickerActionType
{
    None,
    PhotoGallery,
    Camera
}
