using UnityEngine;


/// <summary>
/// Enum for diferents types of Invoice
/// </summary>
public enum InvoiceType {
    //Operation buying an item
    Buy = 0,
    //Operation selling an item
    Sale = 1,
    //Operation upgrading an item
    Upgrade = 2
}
