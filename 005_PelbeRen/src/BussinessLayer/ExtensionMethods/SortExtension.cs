using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace PelbeRen.BussinessLayer.ExtensionMethods
{
    public static class SortExtension
    {
        /// <summary>
        /// Sorts the collection in place into descending order. Using Move instead of replacing the
        /// items lets bound views animate each change.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection) where T : IComparable
        {
            List<T> sorted = collection.OrderByDescending(x => x).ToList();
            // The search starts at the current position and skips items already placed, so
            // duplicates still end up in order. The loop costs O(n²).
            for (int i = 0; i < sorted.Count(); i++)
            {
                int j = i;
                while (!EqualityComparer<T>.Default.Equals(collection[j], sorted[i]))
                    j++;
                collection.Move(j, i);
            }
        }
    }
}
