using System;
using Ixvirio.Model.Util.ManuallyClone;

namespace Ixvirio.Model.Util
{
	/// <summary>
	/// Copies a model into a given destination through the cloner of its type.
	/// </summary>
	public static class ModelCloner
	{
		public static T Clone<T>(T source, T destination)
		{
			if (typeof(Timeframe).IsAssignableFrom(typeof(T)))
			{
				return (T)(object)new TimeframeCloner().Clone((Timeframe)(object)source, (Timeframe)(object)destination);
			}

			throw new NotSupportedException("No cloner for " + typeof(T).FullName);
		}
	}
}
