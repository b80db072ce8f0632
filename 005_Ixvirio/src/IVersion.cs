/*
 * Read-only version record: a user id, four version numbers and a release date.
 */
using System;

namespace Ixvirio
{
	public interface IVersion
	{
		int IdUser { get; }
		int Major { get; }
		int Minor { get; }
		int Revision { get; }
		int Build { get; }
		DateTime ReleaseDate { get; }
	}
}
