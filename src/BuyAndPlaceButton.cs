/*
 * Buys a tower by dragging from a shop button onto the board grid. The first move of a drag emits
 * a buy invoice. Once it is paid in experience, an off-board copy is spawned, and later moves
 * raycast the pointer to a grid cell, move the copy there and preview range and validity with the
 * attack-field projector. On release CheckAndPlace places or destroys the copy, and a failed drop
 * refunds the price.
 */
using UnityEngine;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts.MoveTools;

public class BuyAndPlaceButton: ShopButton
{
    /// <summary>
    /// True from the first move of a drag until release; it limits the invoice to one per drag and
    /// tells a tap from a drag in OnControlUp.
    /// </summary>
    protected bool _draged;
    protected Position2 _posGoodInstance;
    /// <summary>
    /// When set, placement skips CrossCheck and CheckOnBlock and the preview never turns red.
    /// </summary>
    public bool ignoreCrossCheck;
    private Position2 positionGO;
    private Tutorial tutorial;

    public GameObject _attackField;

    protected virtual void Awake()
    {
        base.Awake();
        // Both lookups run once here and need objects named "AttackField" and "Tutorial" in the
        // scene, the latter with a Tutorial component.
        _attackField = GameObject.Find("AttackField");
        tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();
    }

    protected override void OnAcceptInvoice(Invoice invoice)
    {
        ShopItem _shopItem = (ShopItem)invoice.item;

        if (invoice.currency == Currency.Experience)
        {
            // The copy starts at (-10, 0, -10), away from the board, until the first valid drag
            // cell moves it.
            goodInstance = (GameObject)Instantiate(good, new Vector3(-10, 0, -10), new Quaternion());
            var goodItem = goodInstance.GetComponent<ShopItem>();
            // The cost setter adds to the stored cost, so the new copy records its purchase price,
            // e.g. 0 + 40 = 40; sell and upgrade prices are later based on it.
            goodItem.cost = goodItem.actualPrice.value;
        }
        else if (invoice.currency == Currency.Nanometal)
        {
            _shopItem.locked = false;
        }
       
        base.OnAcceptInvoice(invoice);
    }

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
            if (!_draged)
            {
                // The invoice is emitted once per drag; goodInstance exists only after the invoice
                // is accepted, so until then moves do nothing more. The last cell of an earlier
                // drag is forgotten.
                positionGO = null;
                EmitInvoice(shopItem, shopItem.actualPrice.value, shopItem.actualPrice.currency, InvoiceType.Buy);
                _draged = true;
            }
            else if (goodInstance != null)
            {
                if (Input.mousePresent)
                {
                    ListenMouseDrag();
                }
                else
                {
                    ListenTouchDrag();
                }
            }
        }
    }

    public override void OnControlUp()
    {
        if (!shopItem.locked && _draged)
        {
            // A failed drop with a copy still referenced refunds the price by sending SetBalance
            // to the player with the same sum that was charged.
            if (!CheckAndPlace(goodInstance, _posGoodInstance) && goodInstance != null)
            {
                var sum = new Sum(shopItem.actualPrice.value, shopItem.actualPrice.currency);
                player.SendMessage("SetBalance", new Message(gameObject, sum), SendMessageOptions.DontRequireReceiver);
            }
            _posGoodInstance = null;
            goodInstance = null;
        }

        // A release without any move was a tap, which shows the ShowHide panel instead of buying.
        if (!_draged)
        {
            gameObject.GetComponent<ShowHide>().Show();
        }
        _draged = false;
    }

    /// <summary>
    /// Emits a buy invoice only while locked; in that state actualPrice is the nanometal price, so
    /// accepting it unlocks the item.
    /// </summary>
    public void UlockInvoice()
    {
        if (shopItem.locked)
        {
            EmitInvoice(shopItem, shopItem.actualPrice.value, shopItem.actualPrice.currency, InvoiceType.Buy);
        }
    }

    //Gets cast data and passes it to a Fantom moving function
    protected void ListenTouchDrag()
    {
        // Only the first touch counts, and only on frames where it moved; stationary frames leave
        // the copy where it is.
        if (Input.touchCount>0 && Input.touches[0].phase==TouchPhase.Moved)
        {
            Vector3 worldPos = GetCastedPos(Input.touches[0].position);
            if (worldPos != Vector3.zero)
            {
                _posGoodInstance = MoveFantom(goodInstance, worldPos);
            }
        }
    }

    //Gets cast data and passes it to a Fantom moving function
    protected void ListenMouseDrag()
    {
            if (Input.GetMouseButton(0))
            {
                Vector3 worldPos = GetCastedPos(Input.mousePosition);
                if (worldPos != Vector3.zero)
                {
                    _posGoodInstance = MoveFantom(goodInstance, worldPos);
                }
            }
    }

    //calculate Raycast position and return it
    protected Vector3 GetCastedPos(Vector2 scrPos)
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(scrPos);
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider != null)
            {
                return hit.point;
            }
        }
        return Vector3.zero;
    }

    //Get cast, make position, check is it invalid and then
    //move target (Fantom) and input attackField
    protected virtual Position2 MoveFantom(GameObject go, Vector3 pos)
    {
        if (tutorial.arrowGun)
        {
            tutorial.targetGun.SetActive(false);
            tutorial.targetField.SetActive(true);
        }
        Position2 position = PositionTools.WorldToPosition(pos);
        // Only cells with 0 < X < 15 and 0 <= Y < 9 move the copy; outside them the last valid
        // cell of this drag is returned unchanged, or null before there is one.
        if (position.X < Const.Length && position.Y < Const.Width && position.Y >= 0 && position.X > 0)
        {
            positionGO = position;
            go.transform.position = PositionTools.PositionToWorld(position, 0.0f);
            
            // The projector size is the tower's viewRadius plus 0.5, so a radius of 3 shows a
            // circle of size 3.5; the copy must carry a BaseTower.
            _attackField.GetComponent<Projector>().orthoGraphicSize = go.GetComponent<BaseTower>().viewRadius + 0.5f;
            _attackField.transform.position = PositionTools.PositionToWorld(position, 5.0f);

            _attackField.GetComponent<Projector>().material.color = Color.green;
                        
            // The preview is green when CrossCheck and CheckOnBlock both pass and red when either
            // fails, unless ignoreCrossCheck keeps it green.
            if (CrossCheck.Check(position.X, position.Y) && CheckOnBlock.Check(new Position2(0,4), new Position2(position.X,position.Y)))
            {
                _attackField.GetComponent<Projector>().material.color = Color.green;
            }
            else if (!ignoreCrossCheck)
            {
                _attackField.GetComponent<Projector>().material.color = Color.red;
            }
            Camera.main.GetComponent<gridOverlay>().showMain = true;
        }


        return positionGO;
    }

    //Before target (Fantom) should be placed check on position validity
    //it destroy target if pos2 is invalid, otherwise, if valid then just move the target
    protected bool CheckAndPlace(GameObject go, Position2 pos2)
    {
        // Moves the preview off screen and hides the grid overlay before any outcome, so both are
        // reset on every release.
        _attackField.transform.position = new Vector3(-100, -100, -100);
        Camera.main.GetComponent<gridOverlay>().showMain = false;

        if (pos2 != null)
        {
            // While arrowGun is set, any cell other than (3,4) destroys the copy, restores the gun
            // marker and fails.
            if (pos2.X != 3 || pos2.Y != 4)
            {
                if (tutorial.arrowGun)
                {
                    Destroy(go);
                    tutorial.targetGun.SetActive(true);
                    tutorial.targetField.SetActive(false);
                    return false;
                }
            }
            // Reaching here with arrowGun set means the drop was on (3,4): the flag is cleared,
            // Action_2 runs and the "Spawn" object is sent SendNextWave.
            if (tutorial.arrowGun)
            {
                tutorial.targetGun.SetActive(false);
                tutorial.targetField.SetActive(false);
               
                tutorial.arrowGun = false;
                tutorial.Action_2();
                GameObject.Find("Spawn").SendMessage("SendNextWave", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            Destroy(go);
        }

        if (go != null && pos2!=null)
        {
            if (!ignoreCrossCheck)
            {
                if (CrossCheck.Check(pos2.X, pos2.Y) && CheckOnBlock.Check(new Position2(0, 4), new Position2(pos2.X, pos2.Y)))
                {
                    go.transform.position = PositionTools.PositionToWorld(pos2, 0f);
                    go.SendMessage("Place", SendMessageOptions.DontRequireReceiver);
                    return true;
                }
                else
                {
                    Destroy(go);
                    return false;
                }
            }
            else
            {
                go.transform.position = PositionTools.PositionToWorld(pos2, 0f);
                go.SendMessage("Place", SendMessageOptions.DontRequireReceiver);
                return true;
            }
        }

        return false;
    }
}
