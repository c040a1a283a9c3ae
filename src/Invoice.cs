/*
 * Record of a purchase request holding the item, price, currency, token and invoice type, all
 * fixed at construction; the public accepted flag starts false and is the only field callers can
 * change.
 */
using UnityEngine;

public class Invoice
{
	//на создание предмета (item) на определённую сумму (price)
	//	с определённым токеном (token)
	private Object _item;

	private float _price;
	private Currency _currency;
	private float _token;
	private InvoiceType _type;
	public bool accepted = false;

	/// <summary>
	/// The token arrives as an int but is stored and exposed as a float.
	/// </summary>
	public Invoice(int token, Object item, float price, Currency currency, InvoiceType type)
	{
		_token = token;
		_item = item;
		_price = price;
		_type = type;
		_currency = currency;
	}

	public Object item
	{
		get{
			return _item;
		}
	}

	public float price
	{
		get{
			return _price;
		}
	}

	public Currency currency
	{
		get{
			return _currency;
		}
	}

	public float token{
		get{
			return _token;
		}
	}

	public InvoiceType type{
		get{
			return _type;
		}
	}

}
