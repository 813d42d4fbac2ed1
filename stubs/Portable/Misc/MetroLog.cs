// Stand-in for MetroLog: the core only imports the namespace; one type keeps it in existence.
namespace MetroLog
{
    public enum LogLevel { Trace, Debug, Info, Warn, Error, Fatal }
}
