/*
 * Shows a draft report next to the stored reports of the same profile whose periods overlap it,
 * and lets the user open any of them. Initialize takes the draft from OverlapedReportParameters,
 * hides its clock and calls LoadOverlapedReports, which queries the repository and rebuilds
 * OverlapedReports with one extra heading row. Choosing a list item sets SelectedReportItem, and
 * its setter pushes the page that matches the item's type and state. ShowOverlapedCommand instead
 * reopens the draft itself in ReportViewModel. Initialize must run before the list means anything,
 * because the draft is only set there.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Autofac;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Forms;
using Report = Galdetec.App.DTO.Report;

namespace Galdetec.App.ViewModels
{
    public class OverlapedReportsViewModel : GaldetecBaseViewModel, IParametizableViewModel<OverlapedReportParameters>
    {
        #region Private members

        private readonly IReportRepository _reportRepository;
        private Report _selectedReportItem;
        /// <summary>
        /// Set by Initialize. While it is null, LoadOverlapedReports returns early and the list
        /// stays empty.
        /// </summary>
        private Report _draftReport;
        private ObservableCollection<Report> _overlapedReports;
        private ICommand _showOverlapedCommand;

        #endregion

        #region Public members

        public Report DraftReport
        {
            get => _draftReport;
            set
            {
                if (Equals(_draftReport, value))
                {
                    return;
                }

                _draftReport = value;
                OnPropertyChanged(nameof(DraftReport));
            }
        }

        public ObservableCollection<Report> OverlapedReports
        {
            get => _overlapedReports;
            set
            {
                if (Equals(_overlapedReports, value))
                {
                    return;
                }

                _overlapedReports = value;
                OnPropertyChanged(nameof(OverlapedReports));
            }
        }

        public ICommand ShowOverlapedCommand
        {
            get => _showOverlapedCommand;
            set
            {
                if (Equals(_showOverlapedCommand, value))
                {
                    return;
                }

                _showOverlapedCommand = value;
                OnPropertyChanged(nameof(ShowOverlapedCommand));
            }
        }

        public Report SelectedReportItem
        {
            get => _selectedReportItem;
            set
            {
                if (Equals(_selectedReportItem, value))
                {
                    return;
                }

                _selectedReportItem = value;
                OnPropertyChanged(nameof(SelectedReportItem));

                // Navigation only happens for a non-null item. Clearing the selection raises the
                // change but goes nowhere, and picking the item that is already selected is
                // stopped earlier by the Equals check.
                if (_selectedReportItem != null)
                {
                    NavigateToReport(value);
                }
            }
        }

        #endregion

        #region Constructor

        public OverlapedReportsViewModel(IReportRepository reportRepository,
                                         IProfileManager profileManager) : base(profileManager)
        {
            _reportRepository = reportRepository;
            // Starts with an empty collection so bindings have a list before Initialize runs.
            OverlapedReports = new ObservableCollection<Report>();

            // The command reopens the draft whatever its state is.
            ShowOverlapedCommand = new Command(NavigateToOverlapedReport);
        }

        #endregion

        #region Public methods

        public void Initialize(OverlapedReportParameters parameters)
        {
            // Initialize needs non-null parameters with a non-null Report, because ShowClock is
            // set on the draft without a null check.
            DraftReport = parameters.Report;
            DraftReport.ShowClock = false;
            LoadOverlapedReports();
        }

        #endregion

        #region Private methods

        private void LoadOverlapedReports()
        {
            // These defaults are never used in the query, because a null draft returns before it.
            var profileId = 0;
            System.DateTime? startPeriod = null;
            System.DateTime? endPeriod = null;

            if (DraftReport != null)
            {
                profileId = DraftReport.IdProfile;
                startPeriod = DraftReport.StartPeriod;
                endPeriod = DraftReport.EndPeriod;
            }
            else
            {
                return;
            }

            // Keeps reports of the same profile that are not removed and not Updating or Local,
            // and whose period overlaps the draft in one of four ways: the draft lies inside it,
            // the draft starts earlier and ends inside it, the draft starts inside it and ends
            // later, or the draft covers it. For example, a draft from 10 to 20 and a stored
            // report from 15 to 25 pass the second clause (10<=15, 15<=20, 20<=25). Lifted
            // nullable comparisons are false when either side is null, so a draft with no period
            // matches nothing.
            var reportList = _reportRepository.Select(i =>    i.IdProfile == profileId &&
                                                              i.IsRemoved == false &&
                                                              i.State != ReportStateEnum.Updating &&
                                                              i.State != ReportStateEnum.Local &&
                                                              ((startPeriod >= i.StartPeriod && endPeriod <= i.EndPeriod) ||
                                                              (startPeriod <= i.StartPeriod && i.StartPeriod <= endPeriod && endPeriod <= i.EndPeriod) ||
                                                              (startPeriod >= i.StartPeriod && startPeriod <= i.EndPeriod && endPeriod >= i.EndPeriod) ||
                                                              (startPeriod <= i.StartPeriod && endPeriod >= i.EndPeriod))).ToList();

            // Adds a heading row with a localized label, Draft state and a visible clock. No
            // repository id is set on it here, so selecting it does not pass the RepositoryId
            // check in NavigateToReport.
            reportList.Add(new Report
            {
                Name = LiteralsHelper.GetLiteral("ReportPage_OverlapedWith"),
                State = ReportStateEnum.Draft,
                ShowClock = true
            });

            // OrderBy sorts by the underlying value of the state enum and is stable, so reports in
            // the same state keep their repository order. Where the heading row lands depends on
            // where Draft sits in that enum.
            reportList = reportList.OrderBy(i => i.State).ToList();
            OverlapedReports = new ObservableCollection<Report>(reportList);
        }

        /// <summary>
        /// Only items stored in the repository (RepositoryId &gt; 0) navigate. A Report goes to
        /// ApprovedReportViewModel when Approved and to ReportViewModel otherwise, and a
        /// ReportToReview goes to ReportToReviewViewModel. Because it is async void, errors from
        /// PushAsync are not returned to the setter that called it.
        /// </summary>
        private async void NavigateToReport(BaseReport report)
        {
            if (report.RepositoryId > 0)
            {
                var reportParameters = new ReportParameters
                {
                    BaseReport = report
                };

                if (report is Report)
                {
                    if (report.State == ReportStateEnum.Approved)
                    {
                        await Navigation.PushAsync<ApprovedReportViewModel, ReportParameters>(reportParameters);
                    }
                    else
                    {
                        await Navigation.PushAsync<ReportViewModel, ReportParameters>(reportParameters);
                    }

                }

                // This check is separate from the Report check above, not an else branch.
                if (report is DTO.ReportToReview)
                {
                    await Navigation.PushAsync<ReportToReviewViewModel, ReportParameters>(reportParameters);
                }
            }
        }

        private async void NavigateToOverlapedReport()
        {
            await Navigation.PushAsync<ReportViewModel, ReportParameters>(new ReportParameters { BaseReport = DraftReport });
        }

        #endregion

    }
}
