/// <summary>
/// Read-only pairing of a damage amount with the FXEvents value that goes with it.
/// </summary>
public class Damage
{
	public float value { get;private set;}
	public FXEvents fxEv { get;private set;}

	public Damage(float value, FXEvents fxEv)
	{
		this.value = value;
		this.fxEv = fxEv;
	}
}
