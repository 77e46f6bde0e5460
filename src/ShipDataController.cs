using System.Collections.Generic;

public class ShipDataController : MonoSingleton<ShipDataController>
{
    /// <summary>
    /// The ships that the game offers, by index; the first is the one a new player has.
    /// </summary>
    public List<ShipData> ships = new List<ShipData>
    {
        new ShipData { name = "SCOUT", price = 0 },
        new ShipData { name = "RAIDER", price = 5000 },
        new ShipData { name = "TITAN", price = 15000 }
    };

    public ShipData GetShipData(int index)
    {
        return ships[index];
    }
}
