public enum RotationalDirection
{
    Left,
    Right
}
