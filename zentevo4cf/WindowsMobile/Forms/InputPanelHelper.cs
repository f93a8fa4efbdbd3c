using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zentevo.WindowsMobile.Forms
{
	/// <summary>
	/// What happens to a control while the soft keyboard is up: Show makes it visible, Hide hides
	/// it, Resize makes it shorter by the keyboard's height, WorkingAreaIsEnough shortens it so
	/// that it ends above the keyboard.
	/// </summary>
	public enum InputPanelAction
	{
		Show,
		Hide,
		Resize,
		WorkingAreaIsEnough
	}

	public class InputPanelInfo
	{
		private readonly Control _control;
		private readonly InputPanelAction _action;

		public InputPanelInfo(Control control, InputPanelAction action)
		{
			_control = control;
			_action = action;
		}

		public Control Control { get { return _control; } }
		public InputPanelAction Action { get { return _action; } }
	}

	/// <summary>
	/// Applies each control's action while the soft keyboard is up and undoes it when the keyboard
	/// goes down.
	/// </summary>
	public class InputPanelHelper
	{
		/// <summary>
		/// The height of the device's soft keyboard.
		/// </summary>
		public const int KeyboardHeight = 80;

		private readonly InputPanelInfo[] _infos;
		private readonly Rectangle[] _bounds;
		private readonly bool[] _visible;
		private bool _applied;

		public InputPanelHelper(InputPanelInfo[] infos)
		{
			_infos = infos;
			_bounds = new Rectangle[infos.Length];
			_visible = new bool[infos.Length];
		}

		public void Apply(bool enabled)
		{
			if (enabled == _applied) return;
			_applied = enabled;
			for (int i = 0; i < _infos.Length; i++)
			{
				Control control = _infos[i].Control;
				if (!enabled)
				{
					control.Bounds = _bounds[i];
					control.Visible = _visible[i];
					continue;
				}
				_bounds[i] = control.Bounds;
				_visible[i] = control.Visible;
				switch (_infos[i].Action)
				{
					case InputPanelAction.Show:
						control.Visible = true;
						break;
					case InputPanelAction.Hide:
						control.Visible = false;
						break;
					case InputPanelAction.Resize:
						control.Height = Math.Max(0, control.Height - KeyboardHeight);
						break;
					case InputPanelAction.WorkingAreaIsEnough:
						int workingAreaBottom = control.Parent.ClientSize.Height - KeyboardHeight;
						if (control.Bottom > workingAreaBottom)
							control.Height = Math.Max(0, workingAreaBottom - control.Top);
						break;
				}
			}
		}
	}
}
