/*
 * Result types for the communicator helpers: a status with error text, a variant carrying a typed
 * value, and a cast helper. DataAs throws InvalidCastException when T differs from the report's
 * real type argument.
 */
using QUAVOVIK.Communication.Protocol.Command;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

public class MessageReport
{
    public MessageReportStatus Status { get; set; }
    public string ErrorMessage { get; set; }
}

public class MessageReportWithData<T> : MessageReport, IMessageReportWithData
{
    public MessageResult<T> Result { get; set; }
}

public class MessageResult<T>
{
    public T Value { get; set; }
}

public static class MessageReportWithDataExtensions
{
    public static MessageReportWithData<T> DataAs<T>(this IMessageReportWithData report)
    {
        return (MessageReportWithData<T>)report;
    }
}
