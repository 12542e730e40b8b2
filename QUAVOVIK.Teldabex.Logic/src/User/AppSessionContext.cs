/*
 * Holds session-wide values in static settable properties that any code can read or change; each
 * keeps its type's default (empty Guid, false, zero) until assigned.
 */
using System;
using QUAVOVIK.Teldabex.Domain.CommunicationData;

namespace QUAVOVIK.Teldabex.Logic.User
{
    public static class AppSessionContext
    {
        public static Guid SessionId { get; set; }
        public static bool AdminUser { get; set; }
        public static bool TeachInDone { get; set; }
        public static bool CanCreatePreset { get; set; }
        public static ushort CurrentFirmwareVersion { get; set; }
        public static InterfaceIdentification TeldabexType { get; set; }
    }
}
