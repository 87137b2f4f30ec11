/// <summary>
/// A single member, CapsuleTarget01, which therefore has the value zero.
/// </summary>
public enum DemoTargetPrefabTypes
{
	CapsuleTarget01,
}
