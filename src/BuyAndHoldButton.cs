using UnityEngine;

/// <summary>
/// Buy-and-place button that locks for lockTime seconds after each successful placement.
/// </summary>
public class BuyAndHoldButton : BuyAndPlaceButton
{
    public float _unlockTime { get; set; }
    public float _unlockPassed { get; set; }
    public float lockTime = 5f;

    public bool locked
    {
        get
        {
            return shopItem.locked;
        }
        set
        {
            shopItem.locked = value;
        }
    }


    protected override void Awake()
    {

        base.Awake();
        // An item that starts locked begins its cooldown at once.
        if (shopItem.locked)
        {
            Lock();
        }
    }

    //Mark drag flag as false if player has't anything yet
    public override void OnControlDown()
    {
        if (goodInstance == null)
        {
            _draged = false;
        }
    }
        
    public override void OnControlMove()
    {
        if (!shopItem.locked)
        {
            base.OnControlMove();
        }
    }

    //Do on button Up: lock the mechanism once the good has been placed
    public override void OnControlUp()
    {
        if (!shopItem.locked && _draged)
        {
            // Only a successful placement starts the cooldown; a failed drop lets the base refund
            // and stay unlocked. Once locked the base clears nothing, so the placed copy and its
            // cell are let go here.
            if (CheckAndPlace(goodInstance, _posGoodInstance) && goodInstance != null)
            {
                Lock();
                _posGoodInstance = null;
                goodInstance = null;
            }
        }
        base.OnControlUp();
    }

    //mechanism unlocked once the lock time has passed
    protected override void Update()
    {
        base.Update();
        // While locked, the item unlocks once Time.time passes the time set in Lock.
        if (shopItem.locked && Time.time > _unlockTime)
        {
            Unlock();
        }
    }

    //Move button face based on time
    protected override void DrawFace()
    {
        base.DrawFace();

        if (shopItem.locked)
        {
            // Fill grows from 0 to 1 over lockTime, e.g. 2.5 s of a 5 s lock gives 0.5; it pauses
            // while time scale is 0.
            _unlockPassed += Time.deltaTime;
            thisImage.fillAmount = _unlockPassed / lockTime;
        }
        else
        {
            thisImage.fillAmount = 1f;
            _unlockPassed = 0f;
        }
    }

    //set lock and start delay timer
    private void Lock()
    {
        shopItem.locked = true;
        // Unlock happens at the current time plus lockTime.
        _unlockTime = Time.time + lockTime;
    }

    private void Unlock()
    {
        shopItem.locked = false;
    }

    private void SwitchLock()
    {
        if (shopItem.locked)
        {
            Unlock();
        }
        else
        {
            Lock();
        }
    }
}
