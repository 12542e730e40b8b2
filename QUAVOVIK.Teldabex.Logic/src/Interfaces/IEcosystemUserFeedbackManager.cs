/*
 * Extends IUserFeedbackManager without adding members.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.Teldabex.Logic.Interfaces;

public interface IEcosystemUserFeedbackManager : IUserFeedbackManager
{
}
