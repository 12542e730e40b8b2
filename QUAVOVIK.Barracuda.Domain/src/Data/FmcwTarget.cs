/*
 * Target rectangle stored as a float centre, width and height, with nothing derived from them.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public class FmcwTarget
{
    public float CenterXPosition { get; set; }

    public float CenterYPosition { get; set; }

    public float Width { get; set; }

    public float Height { get; set; }
}
