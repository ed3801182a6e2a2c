/// <summary>
/// Four directions with fixed values 0 to 3, each named by two sides.
/// </summary>
public enum E_lafm_side
{
    Left_right = 0,
    Right_left = 1,
    Down_up = 2,
    Up_down = 3
}
