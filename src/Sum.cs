/// <summary>
/// A mutable amount tied to a fixed currency; the one-argument constructor leaves value at 0.
/// </summary>
public class Sum
{
	public float value;
	private Currency _currency;

	
	public Sum(Currency currency)
	{
		_currency = currency;
	}
	
	public Sum(float value, Currency currency)
	{
		_currency = currency;
		this.value = value;
	}

	public Currency currency{
		get{
			return _currency;
		}
	}
}
