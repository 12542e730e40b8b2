/*
 * Copies support zone contact details (name, phone, email) between domain and DTO forms.
 */
using System;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Converters
{
    internal static class SupportZoneConverter
    {
        /// <summary>
        /// The parameter has no nullable annotation, but null is still checked and gives null.
        /// </summary>
        public static SupportZoneInfoDTO? Convert(SupportZoneInfo supportZoneInfo)
        {
            return supportZoneInfo == null ? null : new SupportZoneInfoDTO 
            {
                Name = supportZoneInfo.Name,
                Phone = supportZoneInfo.Phone,
                Email = supportZoneInfo.Email
            };
        }

        public static SupportZoneInfo? Convert(SupportZoneInfoDTO supportZoneInfoDTO)
        {
            return supportZoneInfoDTO == null ? null : new SupportZoneInfo
            {
                Name = supportZoneInfoDTO.Name,
                Phone = supportZoneInfoDTO.Phone,
                Email = supportZoneInfoDTO.Email
            };
        }
    }
}
