using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.Barracuda.Logic.Interfaces
{
    /// <summary>
    /// User feedback manager talking to the ecosystem API
    /// </summary>
    public interface IEcosystemUserFeedbackManager : IUserFeedbackManager
    {
    }
}
