/*
 * Holds the player's experience and nanometal wallets and answers money messages from other
 * objects. Experience persists through PlayerPrefs, and a pending bonus is applied once on top of
 * the initial amount. Nanometal starts at zero in Start. AcceptInvoice approves sales outright and
 * purchases only when the matching wallet covers the price, then replies to the sender with
 * CheckInvoice. Balance changes ask balancePanel to UpdateValue.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float initExperience = 90;
    public GameObject balancePanel;
    private Wallet experience;
    private Wallet nanometal;

    void Awake()
    {
        // A bonus of 0 means none is pending. Otherwise experience restarts from initExperience
        // plus the bonus instead of the saved value; e.g. bonus 50 and initExperience 90 give 140.
        // The result is saved at once and the bonus zeroed, so it applies once.
        if( PlayerPrefs.GetInt( PlayerPrefKeys.BonusEx.ToString() ) == 0 ) {
            // With no saved value the default is initExperience.
            experience = new Wallet( PlayerPrefs.GetFloat( PlayerPrefKeys.Experiance.ToString(), initExperience ), Currency.Experience );
        } else {
            experience = new Wallet( PlayerPrefs.GetInt( PlayerPrefKeys.BonusEx.ToString() ) + initExperience, Currency.Experience );
            PlayerPrefs.SetInt( PlayerPrefKeys.BonusEx.ToString(), 0 );
            PlayerPrefs.SetFloat( PlayerPrefKeys.Experiance.ToString(), experience.balance );
        }
    }

	public void Start ()
	{
        // Nanometal has no saved key and is null until Start runs; SetBalance skips it and
        // GetBalance returns 0 until then.
        nanometal = new Wallet( 0, Currency.Nanometal );
        balancePanel.SendMessage( "UpdateValue", SendMessageOptions.DontRequireReceiver );
	}

    /// <summary>
    /// Writes only experience; nanometal is not persisted.
    /// </summary>
    private void SaveBalance()
    {
        PlayerPrefs.SetFloat( PlayerPrefKeys.Experiance.ToString(), experience.balance );
    }

    /// <summary>
    /// Sales are accepted without touching any wallet. A purchase succeeds when the price is at
    /// most the balance, so a price equal to the balance passes. A currency other than these two
    /// leaves inv.accepted as it came.
    /// </summary>
    private void AcceptInvoice( Message msg )
    {
        Invoice inv = (Invoice)msg.data;

        if( inv.type == InvoiceType.Sale ) {
            inv.accepted = true;
        }
        else if( inv.currency == Currency.Experience )
        {
            if( inv.price <= experience.balance )
            {
                // SetBalance adds the sum to the balance, so the value passed is the negative
                // price.
                SetBalance(new Message(msg.sender, new Sum(-inv.price,Currency.Experience)));
                inv.accepted = true;
            }
            else
            {
                inv.accepted = false;
            }
        }
        else if( inv.currency == Currency.Nanometal )
        {
            if( inv.price <= nanometal.balance )
            {
                SetBalance(new Message(msg.sender, new Sum(-inv.price, Currency.Nanometal)));
                inv.accepted = true;
            }
            else
            {
                inv.accepted = false;
            }
        }
        // The reply goes out in every case, carrying the same invoice with its accepted flag.
        msg.sender.SendMessage( "CheckInvoice", new Message( gameObject, inv ), SendMessageOptions.DontRequireReceiver );
    }

    /// <summary>
    /// Received by SendMessage. The sum is added to the balance, and a wallet that is still null is
    /// skipped without being created.
    /// </summary>
    private void SetBalance( Message msg )
    {
        Sum sum = (Sum)msg.data;

        if (sum.currency == Currency.Experience) {
            if( experience != null ) {
                experience.balance = sum.value;
            }
        } else if( sum.currency == Currency.Nanometal ) {
            if( nanometal != null ) {
                nanometal.balance = sum.value;
            }
        }
        balancePanel.SendMessage( "UpdateValue", SendMessageOptions.DontRequireReceiver );
    }

    /// <summary>
    /// Creates a new wallet, whereas SetBalance leaves a missing wallet alone; an unknown currency
    /// only refreshes the panel.
    /// </summary>
    public void InitBalance( Sum sum ) {
        if( sum.currency == Currency.Experience ) {
            experience = new Wallet( sum.value, Currency.Experience );
        } else if( sum.currency == Currency.Nanometal ) {
            nanometal = new Wallet( sum.value, Currency.Nanometal );
        }
        balancePanel.SendMessage( "UpdateValue", SendMessageOptions.DontRequireReceiver );
    }

    /// <summary>
    /// Returns 0 both for a missing wallet and for an unknown currency, so callers cannot tell
    /// those from an empty balance.
    /// </summary>
    public float GetBalance( Currency currency ) {
        if( currency == Currency.Experience ) {
            if( experience != null ) {
                return experience.balance;
            }
        } else if( currency == Currency.Nanometal ) {
            if( nanometal != null ) {
                return nanometal.balance;
            }
        }
        return 0;
    }

    /// <summary>
    /// Deleting the saved key makes the next Awake fall back to initExperience; the panel is not
    /// refreshed here.
    /// </summary>
    public void ResetExperience() {
        PlayerPrefs.DeleteKey( PlayerPrefKeys.Experiance.ToString() );
        experience = new Wallet( initExperience, Currency.Experience );
    }
    
}
