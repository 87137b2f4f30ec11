/// <summary>
/// Three scene choices, implicitly numbered zero to two in order.
/// </summary>
public enum DemoSceneTypes
{
	MainMenu,
	TowerDefenseDemo,
	LaserBeamsDemo,
}
