/*
 * Domain feedback setting: a form URL and an enable flag, plus the Id.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.UserFeedback;

public class UserFeedback : DomainBase
{
    public string FormUrl { get; set; }
    public bool IsEnable { get; set; }
}
