using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Enterprise.Tests
{
    public static class Elements
    {
        /// <summary>The element and all elements inside it (a page's logical tree).</summary>
        public static IEnumerable<Element> All(Element element)
            => new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(All));
    }
}
