/*
 * Event signature that passes the sender and the thrown Exception to handlers.
 */
using System;

namespace Ixvirio.Persistence
{
	public delegate void ExceptionThrown(object sender, Exception args);
}
