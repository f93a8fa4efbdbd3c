using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Zentevo.Windows.Forms;

namespace Zentevo.Rosebud.Client
{
	public static class UiCommons
	{
		/// <summary>
		/// The types of a device's number, by their Id in the profile.
		/// </summary>
		public static readonly Item[] DeviceNumberTypes =
		{
			new Item(0, "Unbekannt"),
			new Item(1, "National"),
			new Item(2, "International")
		};

		/// <summary>
		/// Puts a label and a text box for each parameter into the panel, one below the other, and
		/// makes the panel as high as they are.
		/// </summary>
		public static void GetParameterControls(Panel panel, CommandParameter[] parameterList)
		{
			int top = 0;
			panel.Controls.Clear();
			foreach (CommandParameter parameter in parameterList)
			{
				Label label = new Label();
				label.Text = parameter.Name + ":";
				label.Bounds = new System.Drawing.Rectangle(0, top, panel.Width, 20);
				panel.Controls.Add(label);
				top += 22;

				TextBox textBox = new TextBox();
				textBox.Text = parameter.Value;
				textBox.Tag = parameter;
				textBox.Bounds = new System.Drawing.Rectangle(0, top, panel.Width, 20);
				panel.Controls.Add(textBox);
				top += 28;
			}
			panel.Height = top;
		}

		/// <summary>
		/// Checks the text of each parameter's text box and stores it as the parameter's value.
		/// </summary>
		/// <exception cref="CommandException">A value is empty, not a number or outside its limits.</exception>
		public static void SetValues(Control.ControlCollection controls, CommandParameter[] parameterList)
		{
			foreach (Control control in controls)
			{
				CommandParameter parameter = control.Tag as CommandParameter;
				if (parameter == null || System.Array.IndexOf(parameterList, parameter) < 0) continue;

				string text = control.Text;
				if (text.Length == 0)
					throw new CommandException(string.Format("Bitte einen Wert für '{0}' eingeben.", parameter.Name), control);
				if (parameter.IsNumber)
				{
					int number;
					if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
						throw new CommandException(string.Format("'{0}' muss eine Zahl sein.", parameter.Name), control);
					if (number < parameter.Minimum || number > parameter.Maximum)
						throw new CommandException(string.Format("'{0}' muss zwischen {1} und {2} liegen.", parameter.Name, parameter.Minimum, parameter.Maximum), control);
				}
				else if (text.Length < parameter.Minimum || text.Length > parameter.Maximum)
					throw new CommandException(string.Format("'{0}' muss {1} bis {2} Zeichen lang sein.", parameter.Name, parameter.Minimum, parameter.Maximum), control);
				parameter.Value = text;
			}
		}

		public static void InitializeDeviceNumberTypeComboBox(ComboBox comboBox)
		{
			comboBox.DataSource = new ArrayList(DeviceNumberTypes);
			comboBox.DisplayMember = "Name";
		}
	}
}
