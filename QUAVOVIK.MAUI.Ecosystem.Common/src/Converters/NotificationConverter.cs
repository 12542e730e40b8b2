/*
 * Turns notification DTOs from the server into domain notifications, either one at a time or as a
 * page. The page overload passes the single-item overload to the shared pagination helper in
 * ConverterBase.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Report;
using System;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Converters
{
    internal class NotificationConverter : ConverterBase
    {
        /// <summary>
        /// The method group Convert resolves to the NotificationDTO overload because of the
        /// delegate type that ConvertPaginatedData expects.
        /// </summary>
        public static PaginatedData<Notification>? Convert(PaginatedDataDTO<NotificationDTO>? paginatedData)
        {
            return ConvertPaginatedData(paginatedData, Convert);
        }

        public static Notification? Convert(NotificationDTO? notification)
        {
            // The DTO's NotificationId becomes Id. The other fields keep their names.
            return notification == null ? null : new Notification()
            {
                Id=notification.NotificationId,
                Title = notification.Title,
                Data = notification.Data,
                Content = notification.Content,
                Origin = notification.Origin,
                Priority = notification.Priority,
                CategoryId = notification.CategoryId,
                CreatedAt = notification.CreatedAt,
                ReadAt = notification.ReadAt
            };
        }
    }
}
