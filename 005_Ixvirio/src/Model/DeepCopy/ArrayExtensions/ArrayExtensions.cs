/*
 * Calls the action for every index tuple of an array of any rank; an empty array gets no call.
 */
using System;

namespace Ixvirio.Model.DeepCopy.ArrayExtensions
{
	public static class ArrayExtensions
	{
		public static void ForEach(this Array array, Action<Array, int[]> action)
		{
			if (array.LongLength == 0)
				return;
			ArrayTraverse walker = new ArrayTraverse(array);
			do action(array, walker.Position);
			while (walker.Step());
		}
	}
}
