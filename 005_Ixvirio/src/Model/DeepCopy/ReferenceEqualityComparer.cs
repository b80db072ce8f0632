/*
 * Objects are equal only when they are the same reference, since == on object operands compares
 * references; null hashes to 0.
 */
using System;
using System.Collections.Generic;

namespace Ixvirio.Model.DeepCopy
{
	public class ReferenceEqualityComparer : EqualityComparer<Object>
	{
		public override bool Equals(object x, object y)
		{
			return x == y;
		}
		public override int GetHashCode(object obj)
		{
			if (obj == null)
				return 0;
			return obj.GetHashCode();
		}
	}
}
