/*
 * Draws a test screen of buttons and fields that call ServiceTracker. It can show an interstitial,
 * set a user id, set a birth date and gender profile, and log custom events with zero to three
 * parameters. Controls sit in rows 150 px apart starting at top 50, each 100 px high. They are
 * drawn inside BaseScene's page scroll view, so the lower rows are reached by scrolling.
 */
using UnityEngine;
using GreeServiceTracker;
using System.Collections.Generic;

[ExecuteInEditMode]
public class QAScene : BaseScene
{
	private string	_userID = "def";
	private string	_year   = "1988";
	private string	_month  = "08";
	private string	_day    = "08";
	private int		_gender = 1;
	
	private string _notification = string.Empty;
	
	protected override void _OnGUI()
	{
		float left  = 50;
		float top   = 50;
		float width = Screen.width - (left * 2);
		float height= 100;
		
		if( GUI.Button(new Rect(left, top, width, height), "ShowInterstitial") )
		{
			ServiceTracker.ShowInterstitial();
		}
		
		// set user id
		top = top + 150;
		// GUI.TextField returns the edited text on each pass, so the value must be stored back or
		// typing is lost.
		_userID = GUI.TextField(new Rect(left, top, width /2 , height), _userID);
		left = left + (width/2) + 50;
		if( GUI.Button(new Rect(left, top, (width/2) - 50 , height), "SetUserId") )
		{
			ServiceTracker.SetUserId(_userID);
		}
		
		
		// set user property
		left = 50;
		top  = top + 150;
		// The date fields are each a ninth of the row width with 20 px gaps, and the gender grid
		// follows them.
		_year  = GUI.TextField(new Rect(left, top, ((width/3))/3, height), _year);
		left   = left + ((width/3))/3 + 20;
		_month = GUI.TextField(new Rect(left, top, ((width/3))/3, height), _month);
		left   = left + ((width/3))/3 + 20;
		_day   = GUI.TextField(new Rect(left, top, ((width/3))/3, height), _day);
		left   = left + ((width/3))/3 + 20;
		string[] contents = {"Unknown", "Male", "Female", "NotApplicable"};
		// The grid returns the chosen index 0-3, which SetUserProfile receives cast to Gender.
		_gender = GUI.SelectionGrid(new Rect(left, top, (width/2), height), _gender, contents, 4);
		
		left  = 50;
		top   = top + 150;
		if( GUI.Button(new Rect(left, top, (width/2) - 50 , height), "SetUserProfile") )
		{
			ServiceTracker.SetUserProfile(_year, _month, _day, (Gender)_gender);
		}
		
		// log event
		left  = 50;
		top   = top + 150;
		// Four event buttons sit a quarter width apart, each 20 px narrower than its slot.
		var buttonWidth = (width/4) - 20;
		if( GUI.Button(new Rect(left, top, buttonWidth , height), "LogEvent p0") ) {
			ServiceTracker.LogCustomEvent( "LogCustomEvent no0", null );
		}
		left  = left + (width/4);
		if( GUI.Button(new Rect(left, top, buttonWidth , height), "LogEvent p1") ) {
			var list = new Dictionary<string, string>();
			list["no1"] = "value1";
			ServiceTracker.LogCustomEvent( "LogCustomEvent no1", list );
		}
		left  = left + (width/4);
		if( GUI.Button(new Rect(left, top, buttonWidth , height), "LLogEvent p2") ) {
			var list = new Dictionary<string, string>();
			list["no2"]  = "value2";
			list["no22"] = "value22";
			ServiceTracker.LogCustomEvent( "LogCustomEvent no2", list );
		}
		left  = left + (width/4);
		if( GUI.Button(new Rect(left, top, buttonWidth , height), "LogEvent p3") ) {
			var list = new Dictionary<string, string>();
			list["no3"]   = "value3";
			list["no33"]  = "value33";
			list["no333"] = "value333";
			ServiceTracker.LogCustomEvent( "LogCustomEvent no3", list );
		}
		
		left  = 50;
		top   = top + 150;
		_notification = GUI.TextField(new Rect(left, top, width, height*2), _notification);
	}
}
