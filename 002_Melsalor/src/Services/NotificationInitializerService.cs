/*
 * Holds a DepressionService for survey notification setup; the constructor rejects null with
 * ArgumentNullException.
 */
using System;

namespace Melsalor.Services
{
    public class NotificationInitializerService
    {
        private readonly DepressionService _depressionService;

        public NotificationInitializerService(DepressionService depressionService)
        {
            if (depressionService == null)
            {
                throw new ArgumentNullException(nameof(depressionService));
            }

            _depressionService = depressionService;
        }

        public void InitializePhq9()
        {

        }
    }
}
