/*
 * Formats a DateTime or TimeSpan as zero-padded, colon-separated fields, with an optional prefix.
 * Precision decides which leading fields are included. The text is rebuilt only when the seconds
 * value changes, so a value that differs only in another field but has the same seconds is
 * skipped.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIDateTime : MonoBehaviour
{
	public Text time;
	public UIDateTimePrecision precision;
	protected StringBuilder _builder;
	// No seconds value matches -1, so the first update always draws.
	protected int _previousSeconds = -1;
	protected string _prefix;

	void Awake()
	{
		_builder = new StringBuilder(8);
	}

	public void UpdateTime(DateTime dt)
	{
		if(dt.Second == _previousSeconds)
		{
			return;
		}
		_previousSeconds = dt.Second;

		// Resetting the length reuses the same builder each time.
		_builder.Length = 0;
		if(!string.IsNullOrEmpty(_prefix))
		{
			_builder.Append(_prefix);
		}
		if(precision >= UIDateTimePrecision.DAYS)
		{
			AddTime(dt.Day);
			_builder.Append(':');
		}
		if(precision >= UIDateTimePrecision.HOURS)
		{
			AddTime(dt.Hour);
			_builder.Append(':');
		}
		if(precision >= UIDateTimePrecision.MINUTES)
		{
			AddTime(dt.Minute);
			_builder.Append(':');
		}
		AddTime(dt.Second);
		time.text = _builder.ToString();
	}

	public void UpdateTime(TimeSpan ts)
	{
		if(ts.Seconds == _previousSeconds)
		{
			return;
		}
		_previousSeconds = ts.Seconds;

		_builder.Length = 0;
		if(!string.IsNullOrEmpty(_prefix))
		{
			_builder.Append(_prefix);
		}
		if(precision >= UIDateTimePrecision.DAYS)
		{
			AddTime(ts.Days);
			_builder.Append(':');
		}
		if(precision >= UIDateTimePrecision.HOURS)
		{
			AddTime(ts.Hours);
			_builder.Append(':');
		}
		if(precision >= UIDateTimePrecision.MINUTES)
		{
			AddTime(ts.Minutes);
			_builder.Append(':');
		}
		AddTime(ts.Seconds);
		time.text = _builder.ToString();
	}

	public void SetPrefix(string p)
	{
		_prefix = p;
	}

	public void SetText(string text)
	{
		time.text = text;
	}

	/// <summary>
	/// Example: 7 gives "07" and 12 gives "12". A negative value gets the "0" plus a clamped 0,
	/// giving "00". Values of 100 or more are not truncated.
	/// </summary>
	protected void AddTime(int t)
	{
		if(t < 10)
		{
			_builder.Append('0');
		}
		_builder.Append(Mathf.Max(t, 0));
	}
}
