/*
 * Outcome of one step: a success flag and an error message string, which stays null unless set.
 */
namespace QUAVOVIK.Teldabex.Domain.TeachIn;

public class TeachInStepReport
{
    public bool Success { get; set; }
    public string ErrorMessage { get; set; }
}
