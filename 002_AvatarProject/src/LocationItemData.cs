/// <summary>
/// One place of the map service's reverse-geocode answer (a "pois" entry): its name, street
/// address and "longitude,latitude".
/// </summary>
public class LocationItemData
{
    public string name;
    public string address;
    public string location;
}
