/*
 * Extends the base teach-in contract with loop-specific steps. A caller selects a loop and a loop
 * type, then updates depth, width, boom offset and Y offset. Each step returns a
 * TeachInStepReport.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using Microsoft.Maui.Graphics;

namespace QUAVOVIK.Barracuda.Logic.Interfaces;

public interface ILoopTeachInProcessor : ITeachInProcessorBase
{
    Task<bool> IsActive(LoopIdentification selectedLoop);

    Task<TeachInStepReport> SelectLoop(LoopIdentification selectedLoop);
    Task<TeachInStepReport> SelectLoopType(TeachInLoopType loopType);

    Task<TeachInStepReport> UpdateDepth(LoopIdentification selectedLoop, ushort depth);
    Task<TeachInStepReport> UpdateWidth(LoopIdentification selectedLoop, ushort width);
    Task<TeachInStepReport> UpdateBoomOffset(LoopIdentification selectedLoop, short offset);

    Task<TeachInStepReport> UpdateYOffset(LoopIdentification selectedLoop, short offset);

    /// <summary>
    /// Takes a Color to attach to the returned LoopData. The overload with no parameters returns a
    /// LoopDataReport instead.
    /// </summary>
    Task<LoopData> GetLoopData(LoopIdentification selectedLoop, Color loopColor);
    Task<LoopDataReport> GetLoopData();
}
