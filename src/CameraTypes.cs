/// <summary>
/// Four camera choices, numbered implicitly from zero in declaration order.
/// </summary>
public enum CameraTypes
{
	IsometricCamera,
	RearCamera,
	FrontCamera,
	TurretCamera,
}
