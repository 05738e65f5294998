public enum Language
{
    English
}
