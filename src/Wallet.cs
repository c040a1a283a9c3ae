using UnityEngine;

/// <summary>
/// For Nanometal the balance is kept by the StoreManager on the "Store" object; other currencies
/// keep it locally.
/// </summary>
public class Wallet
{
	private float _balance;
	private bool _gotDB = false;
	private StoreManager sm;
	private Currency _currency;

	public Wallet (float balance, Currency currency)
	{
		_currency = currency;

		if(_currency == Currency.Nanometal)
		{
			sm = GameObject.Find("Store").GetComponent<StoreManager>();
		}
		else
			_balance = balance;
	}

	public float balance {
		get {
			// The Nanometal balance is fetched from the store once, on the first read, and cached
			// after that.
			if(_currency == Currency.Nanometal)
			{
				if(!_gotDB)
				{
					_balance = sm.getNanometalBalance();
					_gotDB = true;
				}

				return _balance;
			}
			else
				return _balance;
		}
		// The setter adds value to the balance rather than replacing it; a negative value spends.
		set {
			if(_currency == Currency.Nanometal)
			{
				// The store works in whole units, so the amount is truncated to int before it is
				// sent, and the cache keeps the same whole amount.
				if(value > 0)
				{
					sm.giveNanometals((int)value);
				}
				else if (value < 0)
				{
					sm.takeNanometals((int)(-value));
					
				}
				
				_balance += (int)value;
			}
			else
				_balance += value;
		}
	}

	public Currency currency
	{
		get
		{
			return _currency;
		}
	}
}
