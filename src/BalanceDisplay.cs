/*
 * Writes the player's experience and nanometal balances into two UI Text labels, reading them once
 * when the object wakes. A label left unassigned is skipped.
 */
using UnityEngine;

public class BalanceDisplay : MonoBehaviour
{

    public GameObject playerObject;
    private Player player;
    public GameObject experiance;
    public GameObject nanometals;
    public string experiancePrefix = "Exp.:";
    public string nanometalsPrefix = "Nano.:";

    private void Display(GameObject target, string prefix, float score)
    {
        if (target != null)
        {
            // Prefix and value are joined by one space, e.g. "Exp.: 250".
            target.GetComponent<UnityEngine.UI.Text>().text = string.Format("{0} {1}", prefix, score);
        }
    }

    private void Awake()
    {
        player = playerObject.GetComponent<Player>();
        UpdateValue();
    }

    private void UpdateValue()
    {
        Display(experiance, experiancePrefix, player.GetBalance(Currency.Experience));
        Display(nanometals, nanometalsPrefix, player.GetBalance(Currency.Nanometal));
    }

}
