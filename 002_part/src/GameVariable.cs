using System;

// basic structure for any given game var; values are stored as strings and converted on demand

public class GameVariable
{
    public string stringValue;
    public string defaultValue;

    public GameVariable()
    {
    }

    public void SetValueFromString(string stringValue)
    {
        this.stringValue = stringValue;
    }
	
	/// <summary>
	/// Case-sensitive: "True" is false.
	/// </summary>
	public bool ToBoolean()
	{
        return stringValue == "true";
    }
    public int ToInteger()
	{
        // Throws on non-numeric values, including "true".
        return Convert.ToInt32(stringValue);
    }

    public override string ToString()
    {
        return this.stringValue;
    }
}
