/*
 * Steps an index tuple through an array like an odometer, first dimension fastest: a 2×3 array
 * gives [0,0], [1,0], [0,1], [1,1], [0,2], [1,2].
 */
using System;

namespace Ixvirio.Model.DeepCopy.ArrayExtensions
{
	internal class ArrayTraverse
	{
		public int[] Position;
		private int[] maxLengths;

		public ArrayTraverse(Array array)
		{
			maxLengths = new int[array.Rank];
			for (int i = 0; i < array.Rank; ++i)
			{
				maxLengths[i] = array.GetLength(i) - 1;
			}
			Position = new int[array.Rank];
		}

		/// <summary>
		/// Returns false once every dimension is at its maximum.
		/// </summary>
		public bool Step()
		{
			for (int i = 0; i < Position.Length; ++i)
			{
				if (Position[i] < maxLengths[i])
				{
					Position[i]++;
					for (int j = 0; j < i; j++)
					{
						Position[j] = 0;
					}
					return true;
				}
			}
			return false;
		}
	}
}
