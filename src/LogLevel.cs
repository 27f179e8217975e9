namespace IAStorUtil 
{
    /// <summary>
    /// Enumeration of Log levels 
    /// </summary>
    public enum LogLevel :int { Error = 1, Warning = 2, Info = 4 };
}
