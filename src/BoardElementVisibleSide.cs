/// <summary>
/// Names the side value 0 Token as an int constant.
/// </summary>
public static class BoardElementVisibleSide
{
    public const int Token = 0;
}
