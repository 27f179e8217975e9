/*
 * Observable collection that sorts its backing List in place, skipping lists of zero or one item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace IAStorUtil
{
	public class SortedObservableCollection<T> : ObservableCollection<T>
	{
		public SortedObservableCollection() : base(new List<T>()) { }

		public void Sort()
		{
			Sort(Comparer<T>.Default);
		}

		public void Sort(IComparer<T> comparer)
		{
			var list = Items as List<T>;

			if (list != null && list.Count > 1)
			{
				list.Sort(comparer);

				// One Reset notification replaces per-item move events and tells listeners to
				// reread the whole collection.
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}
	}
}
