/*
 * Offers a new survey through a yes/no dialog. It does so only when DepressionService reports 14
 * days since the last survey and the previous such dialog is older than the configured interval.
 */
using System;
using Android.Content;
using Melsalor.Service;

namespace Melsalor.Services
{
    public class SurveyNotifier
    {
        private readonly Context _context;
        private readonly DepressionService _depressionService;
        private readonly Settings _settings;
        private readonly DialogService _dialog;

        private const string DialogQuestion = "Ein neuer Fragebogen ist verfügbar. Möchten Sie ihn jetzt ausfüllen?";

        public SurveyNotifier(Context context, DepressionService depressionService)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            if (depressionService == null)
            {
                throw new ArgumentNullException(nameof(depressionService));
            }

            _context = context;
            _depressionService = depressionService;
            _settings = new Settings(_context);
            _dialog = DialogService.GetInstance();
        }

        public bool HasCooldown()
        {
            // The cooldown lasts while last shown plus interval is at or after now. With a one-day
            // interval, a dialog shown yesterday at 10:00 still blocks at 09:00 today.
            return _settings.LastSurveyDialogDateTime + _settings.SurveyDialogNotificationInterval >= DateTime.Now;
        }

        public bool Notify(DateTime lastSurvey, Action yes, Action no)
        {
            if (!_depressionService.IsSurveyAvailable(lastSurvey) || HasCooldown())
            {
                return false;
            }

            _dialog.CreateYesNo(_context, DialogQuestion, yes, no);
            // The time is recorded once the dialog is created, before the user answers, so
            // declining also starts the cooldown.
            _settings.LastSurveyDialogDateTime = DateTime.Now;

            // True means the dialog was shown.
            return true;
        }
    }
}
