/*
 * Turns an incoming notification into an opened expense screen and keeps notification flags in the
 * repository. ProcessCardTransactionNotification reads the notification's parameters and has the
 * expense manager download and store either the expense or the bank movement they point to. It
 * then navigates to the resulting expense. Read-state changes are persisted and then broadcast
 * through MessagingCenter so a notification count can be refreshed.
 */
using System.Linq;
using System.Threading.Tasks;
using Galdetec.App.Core.Views;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Forms;

namespace Galdetec.App.Managers
{
    public class NotificationManager : INotificationManager
    {
        private readonly IExpenseManager _expenseManager;
        private readonly IViewNavigation _viewNavigation;
        private readonly INotificationRepository _notificationRepository;

        public NotificationManager(IExpenseManager expenseManager, IViewNavigation viewNavigation, INotificationRepository notificationRepository)
        {
        _expenseManager = expenseManager;
        _viewNavigation = viewNavigation;
            _notificationRepository = notificationRepository;
        }

        public async Task<bool> ProcessCardTransactionNotification(Notification notification)
        {
            var parameters = NotificationHelper.GetNotificationParameters(notification.Parameters);

            Expense expense = null;

            if (notification.Action == "CardTransactionReceivedMatch" || notification.Action == "Expense")
            {
                // If the key is missing, TryGetValue leaves externalId null, and that null is
                // still passed to the download call.
                parameters.TryGetValue("ExpenseId", out string externalId);
                expense = await _expenseManager.DownloadAndSaveExpense(externalId);
        }
            else
            {
                parameters.TryGetValue("CardTransactionExternalId", out string externalId);

                var downloadedExpense = await _expenseManager.DownloadAndSaveBankMovement(externalId);
                // A stored expense linked to this bank movement takes priority. The download
                // result is used only when no such expense is found.
                expense = _expenseManager.GetExpenseByBankMovementExternalId(externalId) ?? downloadedExpense;
            }

            // When no expense is resolved, the method returns false without navigating.
            if (expense != null)
            {
                // RepositoryId is the expense's local Id, not the external id used for
                // downloading.
                var navParams = new ExpenseParameters
                {
                    OpenedByNotification = true,
                    RepositoryId = expense.Id
                };

                await _viewNavigation.PushAsync<ExpenseViewModel, ExpenseParameters>(navParams);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets and persists the archive flag only. Unlike MarkNotificationAs, it sends no count
        /// refresh message.
        /// </summary>
        public void ArchiveNotification(Notification notification)
        {
            notification.IsArchive = true;
            _notificationRepository.Update(notification, 0);
        }

        public void MarkNotificationAs(Notification notification, bool read)
        {
            notification.IsRead = read;
            _notificationRepository.Update(notification, 0);

            // The broadcast follows the repository update.
            CallRefreshNotificationCount();
        }
        
        private void CallRefreshNotificationCount()
        {
            // The sender is a plain new object, so subscribers must register with sender type
            // object to receive this message.
            MessagingCenter.Send(new object(), "RefreshNotificationsCount");
        }

        public Notification GetNotification(int id)
        {
            // Returns null when no notification has that id.
            return _notificationRepository.FirstOrDefault(x => x.Id == id);
        }
    }
}
