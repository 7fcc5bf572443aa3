/// <summary>
/// Extends the check event data with a message string.
/// </summary>
public class ErrorEventArgs : CheckEventArgs
{
    public string message { get; set; }
}
