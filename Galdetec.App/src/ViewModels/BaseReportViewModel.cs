/*
 * Abstract view model holding the shared form state for an expense report: name, workflow and
 * report rule pickers, period dates and times, and dynamic fields. Every property setter raises
 * change notifications only when the value differs. The constructor captures the active profile
 * once, and its flags decide which checks ValidateModel runs. ValidateModel clears the error
 * flags, then checks dynamic fields, periods, name, workflow and rule, and shows a single toast.
 * For workflow search, FilterableWorkflowCommand opens an autocomplete page that calls back
 * SearchItems, SelectItem and CleanItem on this instance. FormatPeriods adds the time strings onto
 * the stored dates, so each call shifts them again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Components;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Views;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Resources;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    public abstract class BaseReportViewModel : GaldetecBaseViewModel, IFilterableItemSearch
    {
        /// <summary>
        /// Placeholder text for an empty workflow choice, initialised from the
        /// "ManualExpensePage_Select" literal. CleanItem writes it into SelectedWorkflowStr.
        /// </summary>
        public string EmptySelectedValue
        {
            get => _emptySelectedValue;
            set
            {
                if (string.Equals(_emptySelectedValue, value, StringComparison.Ordinal))
                {
                    return;
                }
                _emptySelectedValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Marker text meaning "no selection". SelectedValue compares SelectedWorkflowStr against
        /// it.
        /// </summary>
        public string NoSelectedValue
        {
            get => _noSelectedValue;
            set
            {
                if (string.Equals(_noSelectedValue, value, StringComparison.Ordinal))
                {
                    return;
                }
                _noSelectedValue = value;
                // SelectedValue is computed from this value, so bindings to it must be told to
                // re-read when the marker changes.
                OnPropertyChanged("SelectedValue");
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ExtendedPickerModel> ReportRulesStr
        {
            get => _reportRulesStr;
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check.
                // Assigning a new collection with the same items still notifies, while edits to
                // the current collection never pass through this setter.
                if (Equals(ReportRulesStr, value))
                {
                    return;
                }
                _reportRulesStr = value;
                OnPropertyChanged();
            }
        }

        public IList<ReportRule> ReportRules
        {
            get => _reportRules;
            set
            {
                // object.Equals here is a reference check unless the concrete list type overrides
                // Equals. Replacing the list with a fresh one, as SelectItem does for Workflows,
                // always notifies.
                if (Equals(ReportRules, value))
                {
                    return;
                }
                _reportRules = value;
                OnPropertyChanged();
            }
        }

        public ReportRule SelectedReportRule
        {
            get => _selectedReportRuleItem;
            set
            {
                if (Equals(_selectedReportRuleItem, value))
                {
                    return;
                }
                _selectedReportRuleItem = value;
                OnPropertyChanged();
            }
        }

        public bool HasReportRules
        {
            get => _hasReportRules;
            set
            {
                if (_hasReportRules == value)
                {
                    return;
                }
                _hasReportRules = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read by ValidateModel instead of SelectedReportRule. It only causes an error when rules
        /// are active and more than one rule exists.
        /// </summary>
        public bool IsEmptySelectedReportRule
        {
            get => _isEmptySelectedReportRule;
            set
            {
                if (_isEmptySelectedReportRule == value)
                {
                    return;
                }
                _isEmptySelectedReportRule = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ExtendedPickerModel> WorkflowsStr
        {
            get => _workflowsStr;
            set
            {
                if (Equals(WorkflowsStr, value))
                {
                    return;
                }
                _workflowsStr = value;
                OnPropertyChanged();
            }
        }

        public IList<Workflow> Workflows
        {
            get => _workflows;
            set
            {
                if (Equals(Workflows, value))
                {
                    return;
                }
                _workflows = value;
                OnPropertyChanged();
            }
        }

        public Workflow SelectedWorkflow
        {
            get => _selectedWorkflowItem;
            set
            {
                if (Equals(_selectedWorkflowItem, value))
                {
                    return;
                }
                _selectedWorkflowItem = value;
                OnPropertyChanged();
            }
        }

        public bool ShowWorkflowsPicker
        {
            get => _showWorkflowsPicker;
            set
            {
                if (_showWorkflowsPicker == value)
                {
                    return;
                }
                _showWorkflowsPicker = value;
                OnPropertyChanged();
            }
        }

        public bool ShowFilterableWorkflows
        {
            get => _showFilterableWorkflows;
            set
            {
                if (_showFilterableWorkflows == value)
                {
                    return;
                }
                _showFilterableWorkflows = value;
                OnPropertyChanged();
            }
        }

        public bool HasExpenses
        {
            get => _hasExpenses;
            set
            {
                if (_hasExpenses == value)
                {
                    return;
                }
                _hasExpenses = value;
                OnPropertyChanged();
            }
        }

        public bool IsEmptySelectedWorkflow
        {
            get => _isEmptySelectedWorkflow;
            set
            {
                if (_isEmptySelectedWorkflow == value)
                {
                    return;
                }
                _isEmptySelectedWorkflow = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Assigned once in the constructor, to a command that opens the workflow autocomplete
        /// page.
        /// </summary>
        public ICommand FilterableWorkflowCommand
        {
            get => _filterableWorkflowCommand;
            set
            {
                if (Equals(_filterableWorkflowCommand, value))
                {
                    return;
                }

                _filterableWorkflowCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Yields null when the subclass string equals the NoSelectedValue marker, and otherwise
        /// the string itself. For example, if the picker shows the marker, bindings see null rather
        /// than the marker text.
        /// </summary>
        public string SelectedValue => SelectedWorkflowStr == NoSelectedValue ? null : SelectedWorkflowStr;

        public string ReportName
        {
            get => _reportName;
            set
            {
                if (string.Equals(_reportName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _reportName = value;
                OnPropertyChanged();
            }
        }

        public bool ReportsGaldetecPeriodosVisible
        {
            get => _reportsGaldetecPeriodosVisible;
            set
            {
                if (_reportsGaldetecPeriodosVisible == value)
                {
                    return;
                }
                _reportsGaldetecPeriodosVisible = value;
                OnPropertyChanged();
            }
        }

        public bool CanEditGaldetecReportPeriods
        {
            get => _canEditGaldetecReportPeriods;
            set
            {
                if (_canEditGaldetecReportPeriods == value)
                {
                    return;
                }
                _canEditGaldetecReportPeriods = value;
                OnPropertyChanged();
            }
        }

        public bool CanEditReportName
        {
            get => _canEditReportName;
            set
            {
                if (_canEditReportName == value)
                {
                    return;
                }
                _canEditReportName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ValidateModel sets this and the four flags below to mark fields in error.
        /// ResetValidationVariables clears all five at the start of each validation.
        /// </summary>
        public bool ReportRulesEmptyRequired
        {
            get => _reportRulesEmptyRequired;
            set
            {
                if (_reportRulesEmptyRequired == value)
                {
                    return;
                }
                _reportRulesEmptyRequired = value;
                OnPropertyChanged();
            }
        }

        public bool WorkflowEmptyRequired
        {
            get => _workflowEmptyRequired;
            set
            {
                if (_workflowEmptyRequired == value)
                {
                    return;
                }
                _workflowEmptyRequired = value;
                OnPropertyChanged();
            }
        }

        public bool ReportNameEmptyRequired
        {
            get => _reportNameEmptyRequired;
            set
            {
                if (_reportNameEmptyRequired == value)
                {
                    return;
                }
                _reportNameEmptyRequired = value;
                OnPropertyChanged();
            }
        }

        public bool StartPeriodEmptyRequired
        {
            get => _startPeriodEmptyRequired;
            set
            {
                if (_startPeriodEmptyRequired == value)
                {
                    return;
                }
                _startPeriodEmptyRequired = value;
                OnPropertyChanged();
            }
        }

        public bool EndPeriodEmptyRequired
        {
            get => _endPeriodEmptyRequired;
            set
            {
                if (_endPeriodEmptyRequired == value)
                {
                    return;
                }
                _endPeriodEmptyRequired = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to false in the constructor. Nothing in this class sets it back to true.
        /// </summary>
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
                OnPropertyChanged();
            }
        }

        public ObservableCollection<DynamicFieldViewModel> DynamicFields
        {
            get => _dynamicFields;
            set
            {
                if (Equals(DynamicFields, value))
                {
                    return;
                }

                _dynamicFields = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A date counts as set only when it is strictly later than 1900-01-01 00:00. The default
        /// DateTime (year 1) counts as unset, and so does exactly 1900-01-01 at midnight.
        /// </summary>
        public bool HasStartDate => StartDateValue > new DateTime(1900, 1, 1);
        public bool HasEndDate => EndDateValue > new DateTime(1900, 1, 1);

        public DateTime StartDateValue
        {
            get => _startDateValue;
            set
            {
                if (DateTime.Equals(_startDateValue, value))
                {
                    return;
                }
                _startDateValue = value;
                OnPropertyChanged();
                // HasStartDate is derived from this value, so its binding is refreshed too. Each
                // AddHours/AddMinutes/AddSeconds step in FormatPeriods passes through here and
                // raises both notifications.
                OnPropertyChanged("HasStartDate");
            }
        }

        public DateTime EndDateValue
        {
            get => _endDatValue;
            set
            {
                if (DateTime.Equals(_endDatValue, value))
                {
                    return;
                }
                _endDatValue = value;
                OnPropertyChanged();
                // Same pairing as the start date: HasEndDate depends on this value.
                OnPropertyChanged("HasEndDate");
            }
        }

        /// <summary>
        /// Time text in "H:mm" or "H:mm:ss" form, or empty. ValidateTime accepts it. FormatPeriods
        /// and ValidateReportPeriods parse it by splitting on ':'.
        /// </summary>
        public string StartTimeValue
        {
            get => _startTimeValue;
            set
            {
                if (string.Equals(_startTimeValue, value, StringComparison.Ordinal))
                {
                    return;
                }
                _startTimeValue = value;
                OnPropertyChanged();
            }
        }

        public string EndTimeValue
        {
            get => _endDateTimeValue;
            set
            {
                if (string.Equals(_endDateTimeValue, value, StringComparison.Ordinal))
                {
                    return;
                }
                _endDateTimeValue = value;
                OnPropertyChanged();
            }
        }

        public string LabelReportStartDate
        {
            get => _labelReportStartDate;
            set
            {
                if (string.Equals(_labelReportStartDate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _labelReportStartDate = value;
                OnPropertyChanged();
            }
        }

        public string LabelReportEndDate
        {
            get => _labelReportEndDate;
            set
            {
                if (string.Equals(_labelReportEndDate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _labelReportEndDate = value;
                OnPropertyChanged();
            }
        }

        private string _emptySelectedValue = LiteralsHelper.GetLiteral("ManualExpensePage_Select");
        private string _noSelectedValue = LiteralsHelper.GetLiteral("Picker_NoSelection");

        /// <summary>
        /// Text of the chosen workflow, stored by the subclass. SelectItem sets it to the picked
        /// name and CleanItem to the placeholder.
        /// </summary>
        public abstract string SelectedWorkflowStr { get; set; }
        /// <summary>
        /// The appended " *" marks the field as required. The label text is read once, when the
        /// instance is built.
        /// </summary>
        public string LabelReportName { get; } = $"{Resources.Resources.Dictionary["NewReportPage_Name"]} *";
        public string LabelWorkflow { get; } = $"{Resources.Resources.Dictionary["NewReportPage_Workflow"]} *";
        public string LabelReportRule { get; } = $"{Resources.Resources.Dictionary["NewReportPage_ReportRule"]} *";

        public IWorkflowRepository WorkflowRepository
        {
            get { return _workflowRepository; }
        }

        protected readonly IWorkflowRepository _workflowRepository;
        protected readonly IConnectivityManager _connectivityManager;
        protected readonly IMastersService _masterService;
        protected readonly IViewNavigation _navigation;
        protected readonly IDynamicFieldValueRepository _dynamicFieldValueRepository;
        protected readonly IReportDynamicFieldRepository _reportDynamicFieldRepository;
        protected readonly IDynamicFieldViewModelFactory _dynamicFieldViewModelFactory;
        protected readonly IDynamicFieldManager _dynamicFieldManager;
        protected readonly IDynamicFieldValueManager _dynamicFieldValueManager;
        protected readonly IDynamicFieldViewModelManager _dynamicFieldViewModelManager;

        /// <summary>
        /// Active profile taken once in the constructor. ValidateModel and SelectItem read its
        /// members directly, so both require an active profile.
        /// </summary>
        protected Profile _userProfile;
        protected int? _masterUserId;

        private ObservableCollection<ExtendedPickerModel> _reportRulesStr;
        public string _selectedReportRule;
        private IList<ReportRule> _reportRules;
        private ReportRule _selectedReportRuleItem;
        private bool _hasReportRules;
        private bool _isEmptySelectedReportRule;

        private ObservableCollection<ExtendedPickerModel> _workflowsStr;
        protected string _selectedWorkflow;
        private IList<Workflow> _workflows;
        private Workflow _selectedWorkflowItem;
        private bool _showWorkflowsPicker;
        private bool _showFilterableWorkflows;
        private bool _hasExpenses;
        private bool _isEmptySelectedWorkflow;
        private ICommand _filterableWorkflowCommand;
        private string _reportName;
        private bool _reportsGaldetecPeriodosVisible;
        private bool _canEditGaldetecReportPeriods;
        private bool _canEditReportName;
        private bool _reportRulesEmptyRequired;
        private bool _workflowEmptyRequired;
        private bool _reportNameEmptyRequired;
        private bool _startPeriodEmptyRequired;
        private bool _endPeriodEmptyRequired;
        private bool _hasDynamicFields;
        private ObservableCollection<DynamicFieldViewModel> _dynamicFields;
        private DateTime _startDateValue;
        private DateTime _endDatValue;
        private string _startTimeValue;
        private string _endDateTimeValue;
        private string _labelReportStartDate;
        private string _labelReportEndDate;

        /// <summary>
        /// The base constructor runs first and supplies _profileManager, which the body reads.
        /// Later profile switches are not reflected here because the profile is read once.
        /// </summary>
        public BaseReportViewModel(
            IViewNavigation navigation,
            IConnectivityManager connectivityManager,
            IMastersService masterService,
            IWorkflowRepository workflowRepository,
            IProfileManager profileManager,
            IDynamicFieldValueRepository dynamicFieldValueRepository,
            IReportDynamicFieldRepository reportDynamicFieldRepository,
            IDynamicFieldViewModelFactory dynamicFieldViewModelFactory,
            IDynamicFieldManager dynamicFieldManager,
            IDynamicFieldValueManager dynamicFieldValueManager,
            IDynamicFieldViewModelManager dynamicFieldViewModelManager) : base(profileManager)
        {
            _navigation = navigation;
            _connectivityManager = connectivityManager;
            _masterService = masterService;
            _workflowRepository = workflowRepository;
            _dynamicFieldValueRepository = dynamicFieldValueRepository;
            _reportDynamicFieldRepository = reportDynamicFieldRepository;
            _dynamicFieldViewModelFactory = dynamicFieldViewModelFactory;
            _dynamicFieldManager = dynamicFieldManager;
            _dynamicFieldValueManager = dynamicFieldValueManager;
            _dynamicFieldViewModelManager = dynamicFieldViewModelManager;
            _userProfile = _profileManager.GetActiveProfile();
            _masterUserId = _userProfile?.IdMaster;
            // Command runs the lambda without awaiting it, so Execute returns before the page push
            // finishes.
            FilterableWorkflowCommand = new Command(async () => await FilterableWorkflow());
            // Starting with an empty collection lets ValidateModel and
            // HasInvalidDynamicFieldValues enumerate it before any fields are loaded.
            DynamicFields = new ObservableCollection<DynamicFieldViewModel>();
            HasDynamicFields = false;
        }

        /// <summary>
        /// Passes this instance as Service, so the autocomplete page searches through SearchItems
        /// and reports back through SelectItem or CleanItem. The search starts after three typed
        /// characters. With no navigation service, nothing happens.
        /// </summary>
        private async Task FilterableWorkflow()
        {
            if (_navigation != null)
            {
                var parameters = new AutoCompleteParameters
                {
                    Service = this,
                    Configuration = new FilterConfiguration
                    {
                        Title = Resources.Resources.Dictionary["NewReportPage_Workflow"],
                        MinCharsBeforeSearching = 3
                    }
                };

                await _navigation.PushAsync<AutoCompleteViewModel, AutoCompleteParameters>(parameters);
            }
        }

        private void ResetValidationVariables()
        {
            // A chained assignment that sets all five error flags to false.
            ReportRulesEmptyRequired = WorkflowEmptyRequired = ReportNameEmptyRequired = StartPeriodEmptyRequired = EndPeriodEmptyRequired = false;
        }

        /// <summary>
        /// Returns true when the form is valid. Internally, result means "an error was found", and
        /// the method returns its negation. Three checks return false at once with their own toast:
        /// invalid dynamic field values, malformed times, and a start after the end. The other
        /// checks only accumulate flags, so every missing field is marked in one pass under a
        /// single toast.
        /// </summary>
        public bool ValidateModel()
        {
            var result = false;
            var isDateTimeWrongFormat = false;

            ResetValidationVariables();

            if (HasInvalidDynamicFieldValues())
            {
                Toast(LiteralsHelper.GetLiteral("ManualExpensePage_InvalidDynamicFields"));
                return false;
            }

            // Period checks run only for profiles with report periods enabled. Otherwise the dates
            // and times are ignored entirely.
            if (_userProfile.HasReportsGaldetecPeriods)
            {
                if (!HasStartDate)
                {
                    StartPeriodEmptyRequired = result = true;
                }

                if (!HasEndDate)
                {
                    EndPeriodEmptyRequired = result = true;
                }

                // Time formats are checked only once both dates are present. A bad start time sets
                // StartPeriodEmptyRequired, which also stops the end-time check below, so with
                // both times malformed only the start is flagged.
                if (!StartPeriodEmptyRequired && !EndPeriodEmptyRequired && !ValidateTime(StartTimeValue))
                {
                    result = isDateTimeWrongFormat = StartPeriodEmptyRequired = true;
                }

                if (!StartPeriodEmptyRequired && !EndPeriodEmptyRequired && !ValidateTime(EndTimeValue))
                {
                    result = isDateTimeWrongFormat = EndPeriodEmptyRequired = true;
                }

                if (isDateTimeWrongFormat)
                {
                    Toast(LiteralsHelper.GetLiteral("ManualExpensePage_MalformedTimeFields"));
                    return false;
                }

                // Reached with a flag still set only when a date is missing. In that case the
                // order check is skipped and validation continues to the common required-fields
                // toast.
                if (!StartPeriodEmptyRequired && !EndPeriodEmptyRequired && !ValidateReportPeriods())
                {
                    StartPeriodEmptyRequired = EndPeriodEmptyRequired = true;
                    Toast(LiteralsHelper.GetLiteral("ManualExpensePage_InvalidPeriod"));
                    return false;
                }
            }

            // A name made only of spaces counts as empty, just like null or "".
            if (string.IsNullOrEmpty(ReportName) || ReportName.Trim() == string.Empty)
            {
                result = ReportNameEmptyRequired = true;
            }

            // Workflows must be non-null here. A workflow is required when more than one exists or
            // the profile uses filterable workflows. With a single workflow and no filtering, an
            // empty choice passes.
            if (Workflows.Count() > 1 || _userProfile.FilterableWorkflows)
            {
                if (SelectedWorkflow == null)
                {
                    result = WorkflowEmptyRequired = true;
                }
            }

            // A rule is required only when rules are active and more than one rule is loaded. With
            // exactly one rule, an empty choice passes.
            if (_userProfile.ReportRulesActive && ReportRules != null && ReportRules.Count() > 1 && IsEmptySelectedReportRule)
            {
                result = ReportRulesEmptyRequired = true;
            }

            // These manager checks add to the common toast. No flag for them is set in this
            // method.
            if (_dynamicFieldViewModelManager.HasEmptyRequiredDynamicFieldValues(DynamicFields))
            {
                result = true;
            }

            if (_dynamicFieldViewModelManager.HasEmptyRequiredDetailDynamicFieldValues(DynamicFields))
            {
                result = true;
            }

            // Only nested custom fields are passed to the path check. OfType skips all other field
            // view models.
            var nestedFields = DynamicFields.OfType<NestedCustomFieldViewModel>();
            if (!_dynamicFieldViewModelManager.IsValidPath(nestedFields))
            {
                result = true;
            }

            if (result)
            {
                Toast(LiteralsHelper.GetLiteral("ManualExpensePage_RequiredEmptyFields"));
            }

            return !result;
        }

        /// <summary>
        /// True when any field reports IsValid false. An empty collection gives false.
        /// </summary>
        bool HasInvalidDynamicFieldValues()
        {
            return DynamicFields.Any(df => !df.IsValid);
        }

        /// <summary>
        /// Iterates over a ToList copy, because removing from the collection while enumerating it
        /// directly would throw InvalidOperationException. Removing items one at a time raises a
        /// Remove CollectionChanged event per item rather than a single Reset.
        /// </summary>
        protected void ClearDynamicFields()
        {
            foreach (var item in DynamicFields.ToList())
            {
                DynamicFields.Remove(item);
            }
        }

        private bool ValidateTime(string time)
        {
            // An empty time is valid, because FormatPeriods and ValidateReportPeriods then use
            // default times.
            if (string.IsNullOrEmpty(time)) return true;
            if (!time.Contains(':')) return false;
            Regex r = null;
            // Two parts require an hour from 0 to 23, with an optional leading zero, and two-digit
            // minutes. Three parts also require two-digit seconds. "9:05" and "09:05:30" pass,
            // while "24:00" and "9:5" fail. With four or more parts r stays null, so "1:02:03:04"
            // returns false.
            if (time.Split(':').Length == 2) r = new Regex("^(?:0?[0-9]|1[0-9]|2[0-3]):[0-5][0-9]$");
            else if (time.Split(':').Length == 3) r = new Regex("^(?:0?[0-9]|1[0-9]|2[0-3]):[0-5][0-9]:[0-5][0-9]$");
            return r != null && r.IsMatch(time);
        }

        /// <summary>
        /// Expects times that already passed ValidateTime. A non-empty string without ':' would
        /// make the [1] index throw. The values are added to whatever time the dates already carry.
        /// </summary>
        protected void FormatPeriods()
        {
            // Start date
            double startDateH = string.IsNullOrEmpty(StartTimeValue) ? 0 : Convert.ToDouble(StartTimeValue.Split(':')[0]);
            // An empty start time means 00:00:00, so the period begins at the start of its day.
            double startDateM = string.IsNullOrEmpty(StartTimeValue) ? 0 : Convert.ToDouble(StartTimeValue.Split(':')[1]);
            int startDateS = 0;
            if (!string.IsNullOrEmpty(StartTimeValue) && StartTimeValue.Split(':').Length > 2) startDateS = Convert.ToInt32(StartTimeValue.Split(':')[2]);

            // End date
            double endDateH = string.IsNullOrEmpty(EndTimeValue) ? 23 : Convert.ToDouble(EndTimeValue.Split(':')[0]);
            double endDateM = string.IsNullOrEmpty(EndTimeValue) ? 59 : Convert.ToDouble(EndTimeValue.Split(':')[1]);
            // An empty end time becomes 23:59:59, covering the whole last day. A given time
            // without seconds ends on second 0, so "17:45" adds 17 h, 45 min and 0 s.
            int endDateS = string.IsNullOrEmpty(EndTimeValue) ? 59 : 0;
            if (!string.IsNullOrEmpty(EndTimeValue) && EndTimeValue.Split(':').Length > 2) endDateS = Convert.ToInt32(EndTimeValue.Split(':')[2]);

            // Each step writes through the property setter, so the start date raises change
            // notifications three times.
            StartDateValue = StartDateValue.AddHours(startDateH);
            StartDateValue = StartDateValue.AddMinutes(startDateM);
            StartDateValue = StartDateValue.AddSeconds(startDateS);

            EndDateValue = EndDateValue.AddHours(endDateH);
            EndDateValue = EndDateValue.AddMinutes(endDateM);
            EndDateValue = EndDateValue.AddSeconds(endDateS);
        }

        /// <summary>
        /// Assumes the dates carry no time yet, meaning they are compared before FormatPeriods. If
        /// the days differ, they decide the result. On the same day the hours and then the minutes
        /// are compared, and equal start and end times are allowed. Seconds are ignored, so
        /// 10:00:30 to 10:00:10 passes. An empty start counts as 00:00 and an empty end as 23:59,
        /// the same as in FormatPeriods.
        /// </summary>
        private bool ValidateReportPeriods()
        {
            var result = DateTime.Compare(StartDateValue, EndDateValue);
            if (result < 0) return true;
            if (result > 0) return false;

            int sh = string.IsNullOrEmpty(StartTimeValue) ? 0 : Convert.ToInt32(StartTimeValue.Split(':')[0]);
            int eh = string.IsNullOrEmpty(EndTimeValue) ? 23 : Convert.ToInt32(EndTimeValue.Split(':')[0]);
            if (sh < eh) return true;
            if (sh > eh) return false;

            // Reached only on the same day with equal hours. For example, start "9:15" and end
            // "9:05" give 15 > 5, so the result is false. Start "9:05" and end "9:05" give true.
            int sm = string.IsNullOrEmpty(StartTimeValue) ? 0 : Convert.ToInt32(StartTimeValue.Split(':')[1]);
            int em = string.IsNullOrEmpty(EndTimeValue) ? 59 : Convert.ToInt32(EndTimeValue.Split(':')[1]);
            return sm <= em;
        }

        /// <summary>
        /// Returns an empty search for a blank filter or when offline. Otherwise it asks the master
        /// service for matches, drops removed workflows, and maps each to an Id and a Name. The
        /// Where/Select chain is deferred and runs when the caller enumerates Items.
        /// </summary>
        public async Task<FilterableItemSearch> SearchItems(string filter)
        {
            if (!string.IsNullOrWhiteSpace(filter) && _connectivityManager.IsNetworkAvailable)
            {
                var items = await _masterService.GetFilteredWorkflows<IEnumerable<Workflow>>(filter);

                return new FilterableItemSearch
                {
                    Items = items.Where(x => !x.IsRemoved).Select(i => new FilterableItem
                    {
                        Id = i.Id,
                        Name = i.Name
                    })
                };
            }

            // Task.FromResult is already complete, so awaiting it returns the empty search
            // synchronously.
            return await Task.FromResult(new FilterableItemSearch());
        }

        /// <summary>
        /// Makes sure the picked workflow exists locally as a live dynamic workflow for the user's
        /// master profile. It then reloads Workflows from the repository and shows the picked name.
        /// When a live record already exists, nothing is written, and its stored name is kept even
        /// if item.Name differs.
        /// </summary>
        public void SelectItem(FilterableItem item)
        {
            var workflowItem = WorkflowRepository.Select(x => x.Id == item.Id && x.IdProfile == _userProfile.IdMaster && x.Type == WorkflowTypeEnum.Dynamic).FirstOrDefault();

            if (workflowItem == null || workflowItem.IsRemoved)
            {
                if (workflowItem != null)
                {
                    // The removed record is deleted first, so the fresh copy with the same Id
                    // replaces it rather than sitting beside it.
                    WorkflowRepository.Delete(workflowItem);
                }

                var workflow = new Workflow
                {
                    Id = item.Id,
                    Name = item.Name,
                    IdProfile = _userProfile.IdMaster,
                    IsRemoved = false,
                    Type = WorkflowTypeEnum.Dynamic
                };

                WorkflowRepository.Add(workflow);
            }

            // A new list instance, so the Workflows setter always raises its notification. It
            // holds only live dynamic workflows of this master profile.
            Workflows = _workflowRepository.Select(x => !x.IsRemoved && x.IdProfile == _userProfile.IdMaster && x.Type == WorkflowTypeEnum.Dynamic).ToList();
            SelectedWorkflowStr = item.Name;
        }

        /// <summary>
        /// Only resets the displayed text to the placeholder. SelectedWorkflow and Workflows are
        /// left as they were.
        /// </summary>
        public void CleanItem()
        {
            SelectedWorkflowStr = EmptySelectedValue;
        }
    }
}
