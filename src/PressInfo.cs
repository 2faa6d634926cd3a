/// <summary>
/// Carries one pressed flag, set only by the constructor.
/// </summary>
public class PressInfo
{
	public bool pressed { get; protected set; }

	public PressInfo(bool pressed)
	{
		this.pressed = pressed;
	}
}
