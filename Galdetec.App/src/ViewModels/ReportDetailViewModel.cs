/*
 * Shows the details of a report, read-only or editable: its name, workflow label, start and end
 * date and time as strings in the current culture, and its dynamic fields. Initialize only stores
 * the navigation parameters. LoadData, run from OnActivated, reads the active profile and fills
 * the display properties from the stored report. Initialize must run before activation, because
 * LoadData returns without changes while no report is stored. Name and period visibility are
 * computed from the stored report and profile, so LoadData raises their notifications by hand at
 * the end.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Autofac;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.App.ViewModels.DynamicFields;

namespace Galdetec.App.ViewModels
{
    public class ReportDetailViewModel : GaldetecBaseViewModel, IParametizableViewModel<EditReportParameters>
    {
        #region Public properties

        EditReportParameters _reportParameters;
        Report _reportData;
        #region Private fields

        private readonly IDynamicFieldManager _dynamicFieldManager;
        private readonly IWorkflowRepository _workflowRepository;
        private readonly IDynamicFieldViewModelManager _dynamicFieldViewModelManager;
        /// <summary>
        /// A workflow name from the parameters. It is shown only when the report has no WorkflowId
        /// and the view is not editable.
        /// </summary>
        string _workflowName;
        /// <summary>
        /// The report owner's user id, passed with the profile id when the dynamic field
        /// definitions are fetched.
        /// </summary>
        int _ownerUserId;

        #endregion

        #region ReportData

        /// <summary>
        /// Empty until a report is stored.
        /// </summary>
        public string ReportName => _reportData?.Name ?? string.Empty;

        #endregion

        #region ReportProfile

        Galdetec.App.DTO.Profile _userProfile;

        #endregion

        #region ReportsGaldetecPeriodos

        /// <summary>
        /// False until LoadData has read a profile, and also when no active profile exists.
        /// </summary>
        public bool ReportsGaldetecPeriodosVisible => _userProfile?.HasReportsGaldetecPeriods ?? false;

        #endregion

        #region ReportStartDate

        private string _reportStartDate;

        public string ReportStartDate
        {
            get => _reportStartDate;
            set
            {
                if (string.Equals(_reportStartDate, value, StringComparison.Ordinal))
                {
                    return;
                }

                _reportStartDate = value;
                // HasStartDate is derived from this string, so it is notified together with it.
                OnPropertyChanged(nameof(HasStartDate));
                OnPropertyChanged(nameof(ReportStartDate));
            }
        }

        #endregion

        #region ReportEndDate

        private string _reportEndDate;

        public string ReportEndDate
        {
            get => _reportEndDate;
            set
            {
                if (string.Equals(_reportEndDate, value, StringComparison.Ordinal))
                {
                    return;
                }

                _reportEndDate = value;
                // HasEndDate is derived from this string, so it is notified together with it.
                OnPropertyChanged(nameof(HasEndDate));
                OnPropertyChanged(nameof(ReportEndDate));
            }
        }

        #endregion

        #region ReportStartTimeValue

        private string _reportStartTimeValue;

        public string ReportStartTimeValue
        {
            get => _reportStartTimeValue;
            set
            {
                if (string.Equals(_reportStartTimeValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _reportStartTimeValue = value;
                OnPropertyChanged(nameof(ReportStartTimeValue));
            }
        }

        #endregion

        #region ReportEndTimeValue

        private string _reportEndTimeValue;

        public string ReportEndTimeValue
        {

            get => _reportEndTimeValue;
            set
            {
                if (string.Equals(_reportEndTimeValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _reportEndTimeValue = value;
                OnPropertyChanged(nameof(ReportEndTimeValue));
            }
        }

        #endregion

        #region SelectedWorkflow

        private string _selectedWorkflowStr;

        public string SelectedWorkflowStr
        {
            get => _selectedWorkflowStr;
            set
            {
                if (string.Equals(_selectedWorkflowStr, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedWorkflowStr = value;
                OnPropertyChanged(nameof(SelectedWorkflowStr));
            }
        }

        #endregion

        #region IsEditable

        private bool _isEditable;

        public bool IsEditable
        {
            get => _isEditable;
            set
            {
                if (_isEditable == value)
                {
                    return;
                }

                _isEditable = value;
                OnPropertyChanged(nameof(IsEditable));
            }
        }

        #endregion


        #region DynamicFields

        private bool _hasDynamicFields;

        public bool HasDynamicFields
        {
            get => _hasDynamicFields;
            set
            {
                if (_hasDynamicFields == value)
                {
                    return;
                }

                _hasDynamicFields = value;
                OnPropertyChanged(nameof(HasDynamicFields));
            }
        }

        private ObservableCollection<DynamicFieldViewModel> _dynamicFields;

        public ObservableCollection<DynamicFieldViewModel> DynamicFields
        {
            get => _dynamicFields;
            set
            {
                // Compares against the property, which returns the same field.
                if (Equals(DynamicFields, value))
                {
                    return;
                }

                _dynamicFields = value;
                OnPropertyChanged(nameof(DynamicFields));
            }
        }


        #endregion

        public bool HasStartDate => !string.IsNullOrWhiteSpace(ReportStartDate);
        public bool HasEndDate => !string.IsNullOrWhiteSpace(ReportEndDate);

        #endregion

        #region Constructors

        public ReportDetailViewModel(IWorkflowRepository workflowRepository,
                                     IProfileManager profileManager,
                                     IDynamicFieldManager dynamicFieldManager,
                                     IDynamicFieldViewModelManager dynamicFieldViewModelManager) :
            base(profileManager)
        {
            _dynamicFieldManager = dynamicFieldManager;
            _workflowRepository = workflowRepository;
            // This empty collection is passed to LoadDynamicFields as the existing list on the
            // first load.
            DynamicFields = new ObservableCollection<DynamicFieldViewModel>();
            HasDynamicFields = false;
            _dynamicFieldViewModelManager = dynamicFieldViewModelManager;
        }

        #endregion

        #region Private members

        /// <summary>
        /// Runs on every activation, so the data is reloaded each time the page is activated, not
        /// only the first time.
        /// </summary>
        public override void OnActivated()
        {
            LoadData();
        }

        private void LoadData()
        {

            _userProfile = ProfileManager.GetActiveProfile();

            // Without an active profile or a stored report, LoadData returns and every display
            // property keeps its earlier value.
            if (_userProfile == null || _reportData == null)
            {
                return;
            }


            // Picks the workflow label in priority order. With a WorkflowId, the label is the name
            // of the matching Report-type workflow whose IdProfile equals the profile's IdMaster,
            // or a localized placeholder when none matches. Otherwise, a read-only view with a
            // name from the parameters shows that name. Otherwise, a profile without filterable
            // workflows but with a default workflow gets the placeholder. In any other case the
            // label keeps its current value, which is null on a first load.
            if (_reportData.WorkflowId != null)
            {
                var selectedWorkflow = _workflowRepository.FirstOrDefault(x => x.Id == _reportData.WorkflowId && x.IdProfile == _userProfile.IdMaster && x.Type == DTO.Enum.WorkflowTypeEnum.Report);
                SelectedWorkflowStr = selectedWorkflow != null ? selectedWorkflow.Name : Helpers.LiteralsHelper.GetLiteral("NewReportPage_Workflow");
            }
            else if (!(IsEditable) && _workflowName != null)
            {
                SelectedWorkflowStr = _workflowName;
            }
            else if (!(_userProfile.FilterableWorkflows))
            {
                if (_userProfile.DefaultWorkflowId != null)
                {
                    SelectedWorkflowStr = Helpers.LiteralsHelper.GetLiteral("NewReportPage_Workflow");
                }
            }

            // Uses the current culture's patterns. Under an en-US culture, for example, "M/d/yyyy"
            // and "h:mm tt" split one period into a date string and a time string.
            var shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            var shortTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

            // A null StartPeriod gives empty strings, which makes HasStartDate false.
            ReportStartDate = GetShortDateOrTimeString(_reportData.StartPeriod, shortDatePattern);
            ReportStartTimeValue = GetShortDateOrTimeString(_reportData.StartPeriod, shortTimePattern);

            ReportEndDate = GetShortDateOrTimeString(_reportData.EndPeriod, shortDatePattern);
            ReportEndTimeValue = GetShortDateOrTimeString(_reportData.EndPeriod, shortTimePattern);

            // Field definitions depend on the active profile and the report owner. The manager
            // then builds the field view models from the report identifier, the current collection
            // and editability.
            var dynamicFields = _dynamicFieldManager.GetReportDynamicFields(_userProfile.IdProfile, _ownerUserId);
            DynamicFields = _dynamicFieldViewModelManager.LoadDynamicFields(_reportData.ReportIdentifier, dynamicFields, DynamicFields, IsEditable);
            // The result of LoadDynamicFields must be non-null, because Any is called on it
            // directly.
            HasDynamicFields = DynamicFields.Any();

            // Set after every successful load, not only the first.
            base.IsFirstTime = false;
            // ReportName and ReportsGaldetecPeriodosVisible are computed values with no setter, so
            // they are notified by hand once the data has loaded.
            OnPropertyChanged(nameof(ReportName));
            OnPropertyChanged(nameof(ReportsGaldetecPeriodosVisible));
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Only stores the values. Nothing is loaded until OnActivated calls LoadData.
        /// </summary>
        public void Initialize(EditReportParameters parameters)
        {
            _reportParameters = parameters;
            _reportData = _reportParameters.Report;
            IsEditable = _reportParameters.IsEditable;
            _workflowName = _reportParameters.WorkflowToReview;
            _ownerUserId = _reportParameters.OwnerUserId;
        }
        /// <summary>
        /// Returns an empty string for a null period, otherwise the value formatted with the given
        /// pattern in the current culture.
        /// </summary>
        private string GetShortDateOrTimeString(DateTime? period, string pattern) => period?.ToString(pattern, CultureInfo.CurrentCulture) ?? string.Empty;

        #endregion
    }
}
