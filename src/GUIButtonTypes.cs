/// <summary>
/// Button actions with explicit values; NotSet, zero, is the default value.
/// </summary>
public enum GUIButtonTypes
{
	NotSet = 0,
	UpgradeTurret = 1,
	ChangeCamera = 2,
	ChangeTurret = 3,
	ToggleAutofiring = 4,
	LaserBeamsDemo = 5,
	TowerDefenseDemo = 6,
	MainMenu = 7,
}
