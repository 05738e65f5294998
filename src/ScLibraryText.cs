/*
 * Holds one library subtopic's key, title and body. Json.NET builds it through this constructor,
 * matching parameter names to JSON property names.
 */
using Newtonsoft.Json;

public class ScLibraryText
{
    public string LibraryKey { get; set; }
    public string LibrarySubtopic { get; set; }
    public string LibraryBody { get; set; }

    [JsonConstructor]
    public ScLibraryText(string subtopicKey, string subtopicName, string subtopicBody)
    {
        LibraryKey = subtopicKey;
        LibrarySubtopic = subtopicName;
        LibraryBody = subtopicBody;
    }
}
