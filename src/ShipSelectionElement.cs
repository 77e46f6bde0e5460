using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ship selection panel: the ship shown, its price and the funds message.
/// </summary>
public class ShipSelectionElement : MonoBehaviour
{
    /// <summary>
    /// Opens the display on data with no funds message; it opens the same way the first time
    /// (isinitialize) as later.
    /// </summary>
    public void InitializeShipDisplay(ShipData data, bool isinitialize)
    {
        transform.Find("TextFunds").GetComponent<Text>().text = "";
        DisplayShipInfo(data);
    }

    public void DisplayShipInfo(ShipData data)
    {
        transform.Find("ShipName").GetComponent<Text>().text = data.name;
        transform.Find("ShipPrice").GetComponent<Text>().text = string.Format("{0:N0} ORBS", data.price);
    }

    public void ShowInsuffiecientFunds()
    {
        transform.Find("TextFunds").GetComponent<Text>().text = "NOT ENOUGH ORBS";
    }
}
