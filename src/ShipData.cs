/// <summary>
/// A ship that the game offers.
/// </summary>
public class ShipData
{
    public string name;
    public int price;
}
