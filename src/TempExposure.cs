/// <summary>
/// Read-only pair of an exposure value and a time, both set once by the constructor.
/// </summary>
public class TempExposure
{
	
	
	private float _exposure;
	private float _time;

	public TempExposure(float time, float exposure)
	{
		_time = time;
		_exposure = exposure;
	}

	public float exposure
	{
		get
		{
			return _exposure;
		}
	}

	public float time
	{
		get
		{
			return _time;
		}
	}
}
