using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zentevo.WindowsCE.Forms
{
	/// <summary>
	/// Keeps two layouts of a form's controls: the bounds the designer gave them (portrait) and
	/// the landscape bounds given to Add. ResizeAndMoveControls applies the one that fits the
	/// form's present shape.
	/// </summary>
	public class OrientationHelper
	{
		private readonly List<Control> _controls = new List<Control>();
		private readonly List<Rectangle> _portrait = new List<Rectangle>();
		private readonly List<Rectangle> _landscape = new List<Rectangle>();

		public void Add(Control control, int x, int y, int width, int height)
		{
			_controls.Add(control);
			_portrait.Add(control.Bounds);
			_landscape.Add(new Rectangle(x, y, width, height));
		}

		public void ResizeAndMoveControls()
		{
			for (int i = 0; i < _controls.Count; i++)
			{
				Form form = _controls[i].FindForm();
				if (form == null) continue;
				Size size = form.ClientSize;
				_controls[i].Bounds = size.Width > size.Height ? _landscape[i] : _portrait[i];
			}
		}
	}
}
