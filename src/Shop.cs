using System.Collections.Generic;
using UnityEngine;

/// Model of the game's store.
public abstract class Shop : MonoBehaviour
{
	/// @var The buyer
	protected GameObject player;

	/// @var Determine buy limit (0 - no limit)
	public int buyLimit;

	/// @var The number of purchases made
	protected int _buyCount;

	/// @var Invoices collection
	protected List<Invoice> _invoices = new List<Invoice>();

	/// Getter and setter for buy count
	public int buyCount
	{
		get
		{
			return _buyCount;
		}
		set
		{
			_buyCount = value;
		}
	}

	/// Check for limit of purchases
	protected abstract bool CheckForBuyLimit();

	/// <summary>
	/// The buyer is the scene object named "Player"; without it, sending invoices fails.
	/// </summary>
	protected virtual void Awake()
	{
		player = GameObject.Find("Player");
	}

	/// Emit invoice about making a purchase
	protected virtual void EmitInvoice(ShopItem shopItem, float price, Currency currency, InvoiceType type)
	{
		// No invoice is sent once the buy limit is reached.
		if (CheckForBuyLimit())
		{
			// The invoice number is the current count of open invoices, which can repeat after
			// earlier invoices are removed.
			Invoice invoice = new Invoice(_invoices.Count, shopItem, price, currency, type);
			_invoices.Add(invoice);
			player.SendMessage("AcceptInvoice", new Message(gameObject, invoice), SendMessageOptions.DontRequireReceiver);
		}
	}

	/// Handle player response token
	protected virtual void CheckInvoice(Message msg)
	{
		Invoice invoice = (Invoice)msg.data;
		// A reply counts only if its token matches an open invoice; that invoice is then removed,
		// so a repeated reply is ignored.
		if (CheckInvoiceToken(invoice))
		{
			if (invoice.accepted)
			{
				OnAcceptInvoice(invoice);
			}
			else
			{
				OnDeclineInvoice(invoice);
			}
		}
	}

	/// Check the invoice token validity
	protected bool CheckInvoiceToken(Invoice invoice)
	{
		foreach (Invoice openInvoice in _invoices)
		{
			if (openInvoice.token == invoice.token)
			{
				// Removal and return happen together, so the enumeration stops before the list
				// change can break it.
				_invoices.Remove(openInvoice);
				return true;
			}
		}
		return false;
	}

	/// Handler acceptance response player
	protected virtual void OnAcceptInvoice(Invoice invoice)
	{
		_buyCount++;
	}

	/// Handler the rejection response player
	protected virtual void OnDeclineInvoice(Invoice invoice)
	{
	}
}
