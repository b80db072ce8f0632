/*
 * Starts a restore with an untyped parameter and signals completion through an event.
 */
namespace Ixvirio.Service {
    using System;
    public interface IRestoreService {


        event EventHandler OnRestoreFinished;


        void StartRestoring(object startRestoringParameter);
    }
}
