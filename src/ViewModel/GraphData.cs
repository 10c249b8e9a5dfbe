using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AlteNex.Model;

namespace AlteNex.ViewModel
{
	/// <summary>
	/// One graph's series, oldest to newest, scaled to a Width by Height drawing area (y grows downwards).
	/// Points is the text form of a PointCollection, so that no WPF type is held here.
	/// </summary>
	public class GraphData
	{
		public const double Width = 1000;
		public const double Height = 500;

		public GraphData(IEnumerable<DatabaseEntry> readings, Func<DatabaseEntry, double?> valueOf)
		{
			List<DatabaseEntry> shown = readings.Where(r => valueOf(r).HasValue).OrderBy(r => r.Timestamp).ToList();
			Points = string.Empty;
			if (shown.Count == 0)
				return;

			FirstTime = shown[0].Timestamp;
			LastTime = shown[shown.Count - 1].Timestamp;
			MinimumValue = shown.Min(r => valueOf(r).Value);
			MaximumValue = shown.Max(r => valueOf(r).Value);

			double seconds = (LastTime.Value - FirstTime.Value).TotalSeconds;
			double range = MaximumValue.Value - MinimumValue.Value;
			Points = string.Join(" ", shown.Select(r => string.Format(CultureInfo.InvariantCulture, "{0},{1}",
				seconds > 0 ? (r.Timestamp - FirstTime.Value).TotalSeconds / seconds * Width : 0,
				range > 0 ? Height - (valueOf(r).Value - MinimumValue.Value) / range * Height : Height / 2)));
		}

		public string Points { get; private set; }

		public double? MinimumValue { get; private set; }

		public double? MaximumValue { get; private set; }

		public DateTime? FirstTime { get; private set; }

		public DateTime? LastTime { get; private set; }
	}
}
