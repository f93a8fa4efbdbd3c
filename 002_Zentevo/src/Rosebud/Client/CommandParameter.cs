namespace Zentevo.Rosebud.Client
{
	/// <summary>
	/// One parameter of a command: a text or a number, with its limits (the value's range for a
	/// number, the text's length for a text), its default and the value that was typed.
	/// </summary>
	public class CommandParameter
	{
		public CommandParameter(string name, bool isNumber, int minimum, int maximum, string defaultValue)
		{
			Name = name;
			IsNumber = isNumber;
			Minimum = minimum;
			Maximum = maximum;
			Value = defaultValue;
		}

		public string Name { get; private set; }
		public bool IsNumber { get; private set; }
		public int Minimum { get; private set; }
		public int Maximum { get; private set; }
		public string Value { get; set; }
	}
}
