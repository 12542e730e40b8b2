/*
 * Every manager that extends this receives the user token through SetUserToken.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface IManagerBase
    {
        void SetUserToken(string token);
    }
}
