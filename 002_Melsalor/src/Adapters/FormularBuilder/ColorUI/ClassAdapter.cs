/*
 * Wraps Color objects as ITextValue items for the color list. ColorRGB puts a leading '#' in front
 * of the color code, and Text starts out null until a caller assigns it.
 */
using System.Collections.Generic;
using Ixvirio.Model;

namespace Melsalor.Adapters.FormularBuilder.ColorUI
{
	public class ClassAdapter : ITextValue
	{
		private Color instance;

		public string ColorRGB { get { return "#" + instance.RGBCode; } }

		/// <summary>
		/// Reading Id throws when the wrapped Color's id is null.
		/// </summary>
		public int Id { get { return instance.Id.Value; } }

		public string Text { get; set; }

		public ClassAdapter(Color item)
		{
			instance = item;
		}

		public static IEnumerable<ClassAdapter> Convert(IEnumerable<Color> items)
		{
			var collection = new List<ClassAdapter>();

			foreach (var item in items)
			{
				collection.Add(new ClassAdapter(item));
			}

			return collection;
		}
	}
}
