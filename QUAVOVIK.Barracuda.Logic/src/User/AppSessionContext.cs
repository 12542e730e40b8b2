/*
 * Static session state shared process-wide, readable and writable from anywhere, with no locking
 * around its properties.
 */
using System;
using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.Logic.User;

public static class AppSessionContext
{
    public static Guid SessionId { get; set; }
    public static bool AdminUser { get; set; }
    public static bool CanCreatePreset { get; set; }
    public static ViewerTargetStatus ViewerTargetStatus { get; set; }
    public static ushort CurrentFirmwareVersion { get; set; }
}
