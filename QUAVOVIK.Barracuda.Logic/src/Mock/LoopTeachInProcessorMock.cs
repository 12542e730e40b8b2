/*
 * Stands in for the loop teach-in processor without any device. Every step call, including start,
 * continue, abort, loop selection and dimension updates, reports success at once. Status queries
 * always report StepByStep with a progress value of 100, and GetLoopData returns fixed geometry
 * for loops One to Three. No state is kept, so values sent through UpdateDepth or UpdateWidth
 * never show up in later GetLoopData results, and no call order is enforced.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.TeachIn.ProgressBarManagement;
using Microsoft.Maui.Graphics;

namespace QUAVOVIK.Barracuda.Logic.Mock;

public class LoopTeachInProcessorMock : ILoopTeachInProcessor
{
    public Task<bool> CanStartTeachIn()
    {
        return Task.FromResult(true);
    }

    public Task<TeachInStepReport> StartTeachIn()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> ContinueTeachIn()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true  
        });
    }

    public Task<TeachInStepReport> AbortTeachIn()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> CancelTeachIn()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> RestartCurrentPart()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    /// <summary>
    /// Always StepByStep and never null, whichever steps were called before.
    /// </summary>
    public Task<TeachInStatus?> GetTeachInStatus()
    {
        return Task.FromResult<TeachInStatus?>(TeachInStatus.StepByStep);
    }

    /// <summary>
    /// A constant 100 regardless of which step or progress bar the caller is tracking.
    /// </summary>
    public Task<int> GetProgressBarCurrentValue()
    {
        return Task.FromResult(100);
    }

    /// <summary>
    /// True for any expectedStatus, even one that differs from the StepByStep reported by
    /// GetTeachInStatus.
    /// </summary>
    public Task<bool> IsStatus(TeachInStatus expectedStatus)
    {
        return Task.FromResult(true);
    }

    /// <summary>
    /// Completes immediately: waitingTimeInSeconds and the cancellation source are ignored, so no
    /// waiting, timeout or cancellation ever happens.
    /// </summary>
    public Task<TeachInStepReport> WaitStatus(TeachInStatus expectedStatus, int waitingTimeInSeconds = 30, CancellationTokenSource? cancellationTokenSource = null)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    /// <summary>
    /// Returns success at once without polling, so blockingStatus and the progress bar type have no
    /// effect.
    /// </summary>
    public Task<TeachInStepReport> WaitUntilDifferentStatusWithProgressBar(TeachInStatus blockingStatus, ProgressBarType progressBarType, CancellationTokenSource? cancellationTokenSource = null)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    /// <summary>
    /// True for every loop, including Three, which GetLoopData reports with IsActive false.
    /// </summary>
    public Task<bool> IsActive(LoopIdentification selectedLoop)
    {
        return Task.FromResult(true);
    }

    public Task<TeachInStepReport> SelectLoop(LoopIdentification selectedLoop)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> SelectLoopType(TeachInLoopType loopType)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    /// <summary>
    /// The depth is discarded without any range check, and the same holds for the width and offset
    /// update methods below.
    /// </summary>
    public Task<TeachInStepReport> UpdateDepth(LoopIdentification selectedLoop, ushort depth)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> UpdateWidth(LoopIdentification selectedLoop, ushort width)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> UpdateBoomOffset(LoopIdentification selectedLoop, short offset)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> UpdateYOffset(LoopIdentification selectedLoop, short offset)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    /// <summary>
    /// Builds loop geometry from a fixed table keyed by loop. The caller's colour is copied into
    /// the result so each loop renders in the colour the caller chose.
    /// </summary>
    public Task<LoopData?> GetLoopData(LoopIdentification selectedLoop, Color loopColor)
    {
        // Stays null for any LoopIdentification other than One, Two or Three, so callers receive a
        // completed task holding null.
        LoopData? loopData = null;
        switch (selectedLoop)
        {
            // Loop One has depth 1, width 2.55, XOffset 1 and YOffset 6, the only loop with a
            // non-zero Y offset.
            case LoopIdentification.One:
                loopData = new LoopData
                {
                    IsActive = true,
                    Color = loopColor,
                    Depth = 1,
                    Width = 2.55f,
                    XOffset = 1,
                    YOffset = 6
                };
                break;
            case LoopIdentification.Two:
                loopData = new LoopData
                {
                    IsActive = true,
                    Color = loopColor,
                    Depth = 2.5f,
                    Width = 1,
                    XOffset = 0,
                    YOffset = 0f
                };
                break;
            // Loop Three is the only inactive loop and the only one with a negative XOffset of -2.
            case LoopIdentification.Three:
                loopData = new LoopData
                {
                    IsActive = false,
                    Color = loopColor,
                    Depth = 3.5f,
                    Width = 5.25f,
                    XOffset = -2,
                    YOffset = 0f
                };
                break;
        }

        // FromResult is typed by loopData's declared LoopData?, matching the nullable task return.
        return Task.FromResult(loopData);
    }

    /// <summary>
    /// This parameterless overload reports only a Success status; no loop content is set on the
    /// report.
    /// </summary>
    public Task<LoopDataReport> GetLoopData()
    {
        return Task.FromResult(new LoopDataReport
        {
            Status = GlobalReportStatus.Success
        });
    }
}
