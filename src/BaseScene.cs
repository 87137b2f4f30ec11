/*
 * Gives scenes an immediate-mode GUI frame: each OnGUI pass sets the skin, opens a page-wide
 * scroll view, lets a subclass draw through _OnGUI, then draws a result window on top.
 * ShowResultWindow only stores the text and a flag. The window appears on the next GUI pass and
 * stays until its Close button clears both.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour
{
	private bool   _isShowingWindow = false;
	private string _windowText      = string.Empty;
	private Vector2 _scrollPosition = new Vector2();
	// for page scroll
	private Vector2 _pageScrollPosition = new Vector2();
	public GUISkin guiSkin;

	protected void OnGUI()
	{
		GUI.skin = guiSkin;
		
		// Content is as tall as the larger screen side, so 1280x720 gives a 1216x1280 area that
		// scrolls vertically in landscape.
		float height = Screen.height;
		if(Screen.width > Screen.height) height = Screen.width;
		var bounds = new Rect( 0, 0, Screen.width * 0.95f, height );
		
		_pageScrollPosition = GUI.BeginScrollView( new Rect( 0, 0, Screen.width, Screen.height ), _pageScrollPosition, bounds );
		
		_OnGUI();			

		// drow result window
		DrawResultWindow();
		GUI.EndScrollView( );
	}

	protected virtual void _OnGUI()
	{
	}
	
	protected void ShowResultWindow(string text)
	{
		_windowText      = text;
		_isShowingWindow = true;
	}

	protected void DrawResultWindow()
	{
		if( _isShowingWindow )
		{
			var rect = new Rect(20, 20, Screen.width - 40, Screen.height - 40);
			rect = GUI.Window(0, rect, DrawResultWindowInner, "Result Window");
		}
	}

	private void DrawResultWindowInner(int windowId)
	{
		if( _isShowingWindow )
		{
			int x    = 20;
			int y    = 20;
			if( GUI.Button(new Rect(x, y, Screen.width - 40 - (x*2), 50), "Close") )
			{
				_windowText      = string.Empty;
				_isShowingWindow = false;
			}
			var viewRect = new Rect(x, y + 50 + 20, Screen.width - 40 - (x*2), 1000);
			_scrollPosition = GUI.BeginScrollView(new Rect(20, 80, Screen.width - 80, Screen.height - 200), _scrollPosition, viewRect, false, true);
			GUI.Box(viewRect, _windowText);
			GUI.EndScrollView();
		}
	}	
}
