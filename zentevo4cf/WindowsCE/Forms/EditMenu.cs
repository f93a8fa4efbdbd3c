/*
 * Builds an Edit menu whose items act on whichever text box has the focus, reading and writing the
 * clipboard through TextClipboard. Each time the menu pops up, its items are enabled or disabled
 * for that box's state. Each click looks the box up again, since the focus may have moved. Dispose
 * unhooks the popup handler and disposes the menu.
 */
using System;
using System.Windows.Forms;

namespace Zentevo.WindowsCE.Forms
{
	/// <summary>
	/// An Edit menu (Cut, Copy, Paste, Select All) that works on the form's focused text box
	/// through the clipboard.
	/// </summary>
	public class EditMenu : IDisposable
	{
		private readonly Form _form;
		private readonly MenuItem _menuItem;
		private readonly MenuItem _cut, _copy, _paste, _selectAll;

		public EditMenu(Form form)
		{
			_form = form;
			_cut = new MenuItem("C&ut", Cut_Click);
			_copy = new MenuItem("&Copy", Copy_Click);
			_paste = new MenuItem("&Paste", Paste_Click);
			_selectAll = new MenuItem("&Select All", SelectAll_Click);
			_menuItem = new MenuItem("&Edit", new MenuItem[] { _cut, _copy, _paste, new MenuItem("-"), _selectAll });
			_menuItem.Popup += MenuItem_Popup;
		}

		public MenuItem MenuItem
		{
			get { return _menuItem; }
		}

		public void Dispose()
		{
			_menuItem.Popup -= MenuItem_Popup;
			_menuItem.Dispose();
		}

		private TextBox FocusedTextBox
		{
			get
			{
				Control control = _form.ActiveControl;
				// Follows nested containers down to the innermost active control; anything other
				// than a text box gives null.
				while (control is ContainerControl && ((ContainerControl) control).ActiveControl != null)
					control = ((ContainerControl) control).ActiveControl;
				return control as TextBox;
			}
		}

		private void MenuItem_Popup(object sender, EventArgs e)
		{
			TextBox textBox = FocusedTextBox;
			// Cut and Paste need a writable box, Cut and Copy need a selection, and Paste needs
			// text on the clipboard.
			_cut.Enabled = textBox != null && !textBox.ReadOnly && textBox.SelectionLength > 0;
			_copy.Enabled = textBox != null && textBox.SelectionLength > 0;
			_paste.Enabled = textBox != null && !textBox.ReadOnly && TextClipboard.IsText();
			_selectAll.Enabled = textBox != null && textBox.Text.Length > 0;
		}

		private void Cut_Click(object sender, EventArgs e)
		{
			TextBox textBox = FocusedTextBox;
			if (textBox == null) return;
			TextClipboard.Put(textBox.SelectedText);
			// Emptying the selection after copying it removes the text from the box.
			textBox.SelectedText = string.Empty;
		}

		private void Copy_Click(object sender, EventArgs e)
		{
			TextBox textBox = FocusedTextBox;
			if (textBox != null) TextClipboard.Put(textBox.SelectedText);
		}

		private void Paste_Click(object sender, EventArgs e)
		{
			TextBox textBox = FocusedTextBox;
			if (textBox != null) textBox.SelectedText = TextClipboard.Get();
		}

		private void SelectAll_Click(object sender, EventArgs e)
		{
			TextBox textBox = FocusedTextBox;
			if (textBox != null) textBox.SelectAll();
		}
	}
}
