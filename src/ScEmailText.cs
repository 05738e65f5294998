using Newtonsoft.Json;

/// <summary>
/// This class is used to deseralize the email json file.
/// </summary>
public class ScEmailText
{
    public string EmailKey { get; set; }
    public string EmailerName { get; set; }
    public string EmailSubject { get; set; }
    public string EmailBody { get; set; }

    /// <summary>
    /// Json.NET matches these parameter names to the JSON property names, so the file must use
    /// emailName, nonNPCName, subject and textEmail.
    /// </summary>
    [JsonConstructor]
    public ScEmailText(string emailName, string nonNPCName, string subject, string textEmail)
    {
        EmailKey = emailName;
        EmailerName = nonNPCName;
        EmailSubject = subject;
        EmailBody = textEmail;
    }
}
