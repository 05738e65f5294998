public enum DecorationType
{
    None
}
