/// <summary>
/// Six modes: position, scale or rotate alone, or three pairs.
/// </summary>
public enum MyShakeMode
{
	Position, Scale, Rotate, Position_Rotate, Position_Scale, Scale_Rotate
}
