using System.Collections.Generic;

namespace PelbeRen.Data
{
    /// <summary>
    /// ObservableCollection with AddRange and ReplaceRange (one notification per range), taken from
    /// Refractored.MvvmHelpers.
    /// </summary>
    public class ObservableRangeCollection<T> : MvvmHelpers.ObservableRangeCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
