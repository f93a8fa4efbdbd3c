using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Zentevo.Windows.Forms
{
	/// <summary>
	/// Id and name of one row, as shown in a list or combo box.
	/// </summary>
	public class Item
	{
		private readonly int _id;
		private readonly string _name;

		public Item(DataRow row) : this((int) row["ID"], (string) row["Name"]) {}

		public Item(int id, string name)
		{
			_id = id;
			_name = name;
		}

		public int Id { get { return _id; } }
		public string Name { get { return _name; } }

		public override string ToString() { return _name; }

		public static ArrayList GetItems(DataRow[] rows)
		{
			return GetItems(rows, true);
		}

		/// <summary>
		/// A list that is not mandatory may have no item chosen: SelectItem with null chooses none
		/// there, while a mandatory list keeps its choice.
		/// </summary>
		public static ArrayList GetItems(DataRow[] rows, bool mandatory)
		{
			ItemList items = new ItemList(mandatory);
			foreach (DataRow row in rows)
				items.Add(new Item(row));
			return items;
		}

		/// <summary>
		/// Selects the item with the Id of <paramref name="item"/>.
		/// </summary>
		public static void SelectItem(ListControl control, Item item)
		{
			int index = -1;
			if (item == null)
			{
				ItemList list = control.DataSource as ItemList;
				if (list == null || list.Mandatory) return;
			}
			else
			{
				IList items = control.DataSource as IList;
				for (int i = 0; items != null && i < items.Count; i++)
					if (((Item) items[i]).Id == item.Id)
						index = i;
				if (index == -1) return;
			}
			if (control.SelectedIndex != index) control.SelectedIndex = index;
		}

		private class ItemList : ArrayList
		{
			public readonly bool Mandatory;

			public ItemList(bool mandatory)
			{
				Mandatory = mandatory;
			}
		}
	}
}
