using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.Logic.Viewer;

public interface IViewerDataFetcher
{
    Task<List<AreaTarget>> GetLoopData(bool force = false);

    /// <summary>
    /// Boom length and Boom offset
    /// Default value is (0;0)
    /// </summary>
    /// <param name="force">Force refresh it you think it did not reload from sensor</param>
    /// <returns>
    /// Boom length and Boom offset
    /// </returns>
    Task<(ushort? BoomReferenceInMm, short? YawAngle)> GetReferenceValues(bool force = false);
}
