/*
 * Teach-in kinds; Auto is value 0, so default(TeachInType) means Auto.
 */
namespace QUAVOVIK.Teldabex.App.Models
{
    public enum TeachInType
    {
        Auto,
        Manual,
        Door
    }
}
