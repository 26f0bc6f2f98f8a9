/*
 * Gives archived notifications their own detail view model type, which
 * NotificationsArchivedViewModel pushes when an archived item is selected. It adds no members, so
 * it behaves like NotificationDetailViewModel.
 */
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Synchronization;
using Galdetec.Service.Http.Interfaces;

namespace Galdetec.App.ViewModels
{
    public class NotificationArchivedDetailViewModel : NotificationDetailViewModel
    {
        /// <summary>
        /// All twelve dependencies are passed unchanged and in the same order to the base
        /// constructor.
        /// </summary>
        public NotificationArchivedDetailViewModel(IReportRepository reportRepository, IReportToReviewRepository reportToReviewRepository, IReportToReviewManager reportToReviewManager, IProfileManager profileManager, IReportManager reportManager, 
            IConnectivityManager connectivityManager, ISynchronizer synchronizer, IExpenseManager expenseManager, IReportService reportService, IAdvanceManager advanceManager, IAdvanceService advanceService, INotificationManager notificationManager)
            : base(reportRepository, reportToReviewRepository, reportToReviewManager, profileManager, reportManager, connectivityManager, synchronizer, expenseManager, reportService, advanceManager, advanceService, notificationManager)
        {
        }
    }
}
