// Stand-in for MetroLog's logger (package MetroLog, not served here): hands each entry to LoggerFactory's store.
namespace MetroLog;

internal sealed class Logger : ILogger
{
    public Logger(string name) => Name = name;

    public string Name { get; }

    public void Debug(string message, Exception ex = null) => Write(LogLevel.Debug, message, ex);

    public void Info(string message, Exception ex = null) => Write(LogLevel.Info, message, ex);

    public void Warn(string message, Exception ex = null) => Write(LogLevel.Warn, message, ex);

    public void Error(string message, Exception ex = null) => Write(LogLevel.Error, message, ex);

    public void Log(LogLevel logLevel, string message, string details) =>
        Write(logLevel, string.IsNullOrEmpty(details) ? message : message + Environment.NewLine + details, null);

    /// <summary>
    /// This stub keeps every level, whereas MetroLog writes an entry only to the targets configured
    /// for its level.
    /// </summary>
    private void Write(LogLevel level, string message, Exception ex) =>
        LoggerFactory.Write(new LogEventInfo(DateTime.Now, level, Name, message, ex));
}
