namespace _prironor.ApplicationExtensions.Logging
{
    /// <summary>
    /// Category of a log entry; the members keep the order of Prism's Category, since the adapters cast
    /// one to the other.
    /// </summary>
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    /// <summary>
    /// Priority of a log entry, in the order of Prism's Priority.
    /// </summary>
    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }

    public interface ILogger
    {
        void Log(string message, Category category, Priority priority);
    }
}
