// Stand-in for MetroLog's LogLevel enum (package MetroLog, not served here).
namespace MetroLog;

public enum LogLevel
{
    Trace,
    Debug,
    Info,
    Warn,
    Error,
    Fatal
}
