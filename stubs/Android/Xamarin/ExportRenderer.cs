// Stand-in for Xamarin.Forms' Android platform part: ExportRendererAttribute, by which an app names the
// renderer of its own view types (the platform reads it at Forms.Init).
using System;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
