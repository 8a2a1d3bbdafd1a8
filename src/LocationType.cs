/// <summary>
/// The terrain of a map tile, as LocationData.csv names it. A value doubles as the floor's sorting
/// order, so the impassable and built types come after the open land.
/// </summary>
public enum LocationType
{
    Grass,
    Steppe,
    Desert,
    Mountain,
    Water,
    Wall,
    Caravanserai,
    Fortress,
    Town,
    Citadel,
    Shrine
}
