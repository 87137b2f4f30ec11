/*
 * Plays a button sound, then passes the inspector-set mode and level to the level selector.
 */
using UnityEngine;

public class LevelButtonScript : MonoBehaviour
{

	public LevelSelector.GameMode mode;
	public int level;

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	
	}

	void OnLevelSelect()
	{
		SEPlayerScript.instance.PlaySE ("button");
		LevelSelector.instance.OnLevelSelect (mode, level);
	}
}
