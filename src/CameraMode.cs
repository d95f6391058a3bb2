/// <summary>
/// The camera views: first person, third person, and the two chase modes.
/// </summary>
public enum CameraMode
{
	FPS,
	ThirdPerson,
	VehicleChase,
	HelicopterChase
}
