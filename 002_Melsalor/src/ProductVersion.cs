/*
 * Reports a fixed app version through IVersion for one user id; ToString joins major, minor,
 * revision, build and the release date's ticks with dots.
 */
using System;

using Ixvirio;

namespace Melsalor
{
	public class ProductVersion : IVersion
	{
		public int IdUser { get; }
		public int Major { get { return 1; } }
		public int Minor { get { return 4; } }
		public int Revision { get { return 6; } }
        public int Build { get { return 354; } }
        public DateTime ReleaseDate { get { return new DateTime(2018, 10, 28); } }
		
		public ProductVersion (int idUser)
		{
			IdUser = idUser;
		}
		
		public override string ToString()
		{
			return $"{Major}.{Minor}.{Revision}.{Build}.{ReleaseDate.Ticks}";
		}
	}
}
