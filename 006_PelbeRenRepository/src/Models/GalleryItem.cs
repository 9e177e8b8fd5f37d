using System;
using Xamarin.Forms;
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace PelbeRen.Repository.Models
{
	/// <summary>
	/// Items order alphabetically by Name through CompareTo, so a list of them can be sorted with
	/// List.Sort.
	/// </summary>
	public class GalleryItem: BaseDataObject, IComparable
	{
		#region Public properties
		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value); }
		}

		public ImageSource ImageSource {
			get { return _imageSource;}
			set { SetProperty (ref _imageSource, value); }
		}

		public string Type {
			get { return _type;}
			set { SetProperty (ref _type, value); }
		}
		#endregion

		#region Private

		string _name = string.Empty;
		ImageSource _imageSource = string.Empty;
		string _type = string.Empty;

		#endregion

		#region IComparable

		public int CompareTo(object obj)
		{
			var p1 = this;
			// The cast throws if obj is another type, and a null obj fails when its Name is read
			// below.
			var p2 = (GalleryItem)obj;
			// The comparison is culture-sensitive, and a null Name sorts before any string.
			return string.Compare(p1.Name, p2.Name);
		}

		#endregion
	}
}
