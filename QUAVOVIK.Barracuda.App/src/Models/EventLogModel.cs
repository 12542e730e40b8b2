/*
 * Plain record of one logged error: title, name, numeric id, preformatted date string and an
 * Occurred integer.
 */
namespace QUAVOVIK.Barracuda.App.Models;
public class EventLogModel
{
    public string ErrorTitle { get; set; }
    public string Name { get; set; }
    public int ErrorId { get; set; }
    public string DateString { get; set; }

    public int Occurred { get; set; }
}
