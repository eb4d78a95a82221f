/*
 * Forwards add, insert, remove, lookup, indexing, counting and clearing to the ComboBox item list
 * held in ItemsBase, and after each add, insert or remove it calls the UpdateItems handler with
 * this collection as sender.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace ComboxExtended
{
	/// <summary>
	/// Collection of ComboBox items that wraps the ComboBox's own item list
	/// and raises UpdateItems whenever an item is added, inserted or removed.
	/// </summary>
	/// <typeparam name="TComboBoxItem">A ComboBox item</typeparam>
	public class ComboCollection<TComboBoxItem> : CollectionBase
	{
		public EventHandler UpdateItems;

		public ComboCollection() { }

		public ComboBox.ObjectCollection ItemsBase { get; set; }
		

		public ComboBoxItem this[int index]
		{
			get { return (ComboBoxItem)ItemsBase[index]; }
			// Replacing an item through the indexer does not call UpdateItems.
			set { ItemsBase[index] = value; }
		}

		/// <summary>
		/// ItemsBase and UpdateItems must both be set before the first change, since neither is
		/// checked for null.
		/// </summary>
		public int Add(ComboBoxItem value)
		{
			var retVal = ItemsBase.Add(value);
			UpdateItems(this, null);

			return retVal;
		}
		public int IndexOf(ComboBoxItem value)
		{
			return ItemsBase.IndexOf(value);
		}
		public void Insert(int index, ComboBoxItem value)
		{
			ItemsBase.Insert(index, value);
			UpdateItems(this, null);
		}
		public void Remove(ComboBoxItem value)
		{
			ItemsBase.Remove(value);
			UpdateItems(this, null);
		}
		public bool Contains(ComboBoxItem value)
		{
			return ItemsBase.Contains(value);
		}
		// Count, enumeration, Clear and RemoveAt also work on the ComboBox items, not on the
		// base class's own list, which stays empty.
		public new int Count
		{
			get { return ItemsBase.Count; }
		}
		public new IEnumerator GetEnumerator()
		{
			return ItemsBase.GetEnumerator();
		}
		public new void Clear()
		{
			ItemsBase.Clear();
			UpdateItems(this, null);
		}
		public new void RemoveAt(int index)
		{
			ItemsBase.RemoveAt(index);
			UpdateItems(this, null);
		}
	}
}
