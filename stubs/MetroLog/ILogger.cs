// Stand-in for MetroLog's ILogger (package MetroLog, not served here): the calls the apps make.
namespace MetroLog;

public interface ILogger
{
    void Debug(string message, Exception ex = null);

    void Info(string message, Exception ex = null);

    void Warn(string message, Exception ex = null);

    void Error(string message, Exception ex = null);

    void Log(LogLevel logLevel, string message, string details);
}
