/*
 * Ecosystem option manager contract; adds nothing to IOptionManager.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;

public interface IEcosystemOptionManager : IOptionManager
{
}
