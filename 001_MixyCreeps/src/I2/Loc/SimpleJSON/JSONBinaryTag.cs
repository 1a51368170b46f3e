/*
 * Tag values, starting at 1, for each kind of JSON node in a binary encoding.
 */
using System;

namespace I2.Loc.SimpleJSON
{
	#region Helper Classes and Enumerations

	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
	}
	#endregion helper classe and enumerations
}
