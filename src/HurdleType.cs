public enum HurdleType
{
    Solid,
    Liquid
}
