/// <summary>
/// Transport of the expedition game. The names build the sound names, as "PlaneGood" or
/// "BoatMedium".
/// </summary>
public enum eTransportType
{
	None,
	Plane,
	Boat,
	Truck
}
