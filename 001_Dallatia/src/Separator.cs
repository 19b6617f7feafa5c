using System;

/// <summary>
/// Inspector-only header line drawn above a field group.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class SeparatorAttribute : Attribute
{
	public string Title;

	public SeparatorAttribute(string title)
	{
		Title = title;
	}
}
