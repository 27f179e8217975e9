/// <summary>
/// Exposes one help topic string that callers can read and replace.
/// </summary>
public interface IProvideHelpTopics
{
    string Topic { get; set; }
}
