namespace Garnodor.Analytics {
    /// <summary>
    /// DEBUG logs more than WARNING.
    /// </summary>
    public enum LogLevel
    {
        DEBUG,
        WARNING
    }
}
