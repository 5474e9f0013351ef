public enum SpeedModifierType
{
    Boost,
    Breaker
}
