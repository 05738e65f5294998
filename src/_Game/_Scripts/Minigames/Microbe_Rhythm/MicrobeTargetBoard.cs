public enum MicrobeTargetBoard
{
}
