/*
 * Holds one level's progress and turns it into, or reads it from, one space-separated text line.
 */
using System;

public class LevelState
{
	private static char separator=' ';
	public LevelSelector.GameMode mode;
	public int level;
	public bool locked;
	public bool cleared;

	public string Write()
	{
		// A mode valued 2 at level 3, unlocked and cleared, gives "2 3 False True"; bool.Parse
		// accepts either case.
		return (int)mode + separator.ToString () + level + separator.ToString () + locked.ToString () + separator.ToString() + cleared.ToString ();
	}
	
	public void Read(string line)
	{
		string[] values= line.Split (separator);
		mode=(LevelSelector.GameMode)int.Parse (values [0]);
		level=int.Parse (values[1]);
		locked=bool.Parse (values[2]);
		cleared=bool.Parse(values[3]);
	}

	public static string getKey(LevelSelector.GameMode mode, int level)
	{
		return (int)mode + "_" + level;
	}
}
