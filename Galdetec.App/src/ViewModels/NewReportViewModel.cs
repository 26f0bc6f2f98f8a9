/*
 * Drives the page that creates a new expense report. Activation runs LoadData, which fills the
 * workflow and report-rule pickers from the local repositories, builds the dynamic fields and a
 * draft Report, and may fetch a custom report name when online. The string selection properties
 * map a picked name back to its entity and copy its id onto ReportData. AddExpenses hands the
 * shared MenuItemSummarizedExpenses collection to the add-expenses page, which fills it.
 * SaveReport stores the report and links the chosen expenses locally, then commits the report and
 * its dynamic field values for upload, requests an upward sync and closes the page.
 */
using Autofac;
using Galdetec.App.Components;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Views;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Resources;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.ViewModels.NavigationParameters;
using Galdetec.Service.Http.Interfaces;
using Polly;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using WR = Galdetec.App.Data.Repositories;
using Xamarin.Forms;

namespace Galdetec.App.ViewModels
{
    /// <summary>
    /// View model for a report that does not exist yet; pickers, dates and dynamic fields come from
    /// BaseReportViewModel, while this class owns the draft Report and the save flow.
    /// </summary>
    public class NewReportViewModel : BaseReportViewModel
    {
        public override string SelectedWorkflowStr {
            get { return _selectedWorkflow; }
            set
            {
                // The chosen name is mapped back to its workflow; the placeholder clears it.
                if (string.Equals(_selectedWorkflow, value, StringComparison.Ordinal)) return;
                _selectedWorkflow = value;
                // Choosing the placeholder entry marks the selection as empty and leaves
                // SelectedWorkflow null.
                IsEmptySelectedWorkflow = value.Equals(NoSelectedValue);
                // Lookup is by display name, so with two workflows of the same name the first one
                // in the list wins; an unknown name gives null.
                SelectedWorkflow = !IsEmptySelectedWorkflow ? Workflows.FirstOrDefault(x => x.Name == value) : null;
                // ReportData is only created partway through LoadData, so a selection made before
                // then changes the picker state but sets no WorkflowId on a report.
                if (SelectedWorkflow != null && ReportData != null) ReportData.WorkflowId = SelectedWorkflow.Id;
                OnPropertyChanged(nameof(SelectedWorkflowStr));
                OnPropertyChanged(nameof(SelectedValue));
            }
        }

        readonly IReportService _reportService;
        readonly IExpenseRepository _expenseRepository;
        readonly IMileageExpenseRepository _mileageExpenseRepository;
        readonly IReportRuleRepository _reportRuleRepository;
        readonly ISynchronizer _syncronization;
        readonly IReportRepository _reportRepository;
        readonly ITimeHandler _timeHandler;
        readonly int _ownerUserId;
        private ICommand _addExpensesCommand;
        private ICommand _saveCommand;
        private Report _reportData;
        /// <summary>
        /// Guards against saving twice: LoadData's caller sets it true on activation and SaveReport
        /// clears it before any storage work.
        /// </summary>
        private bool _canSaveReport;
        /// <summary>
        /// The add-expenses page receives this same instance and adds the chosen expenses to it;
        /// SaveReport then links every item to the new report.
        /// </summary>
        private ObservableCollection<MenuItemSummarizedExpense> _menuItemSummarizedExpenses;

        public ICommand AddExpensesCommand
        {
            get
            {
                return _addExpensesCommand;
            }
            set
            {
                if (object.Equals(_addExpensesCommand, value))
                    return;
                _addExpensesCommand = value;
                OnPropertyChanged("AddExpensesCommand");
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand;
            }
            set
            {
                if (object.Equals(_saveCommand, value))
                    return;
                _saveCommand = value;
                OnPropertyChanged("SaveCommand");
            }
        }

        public Report ReportData
        {
            get
            {
                return _reportData;
            }
            set
            {
                if (object.Equals(_reportData, value))
                    return;
                _reportData = value;
                OnPropertyChanged("ReportData");
            }
        }

        public bool CanSaveReport
        {
            get
            {
                return _canSaveReport;
            }
            set
            {
                if (_canSaveReport == value)
                    return;
                _canSaveReport = value;
                OnPropertyChanged("CanSaveReport");
            }
        }

        public ObservableCollection<MenuItemSummarizedExpense> MenuItemSummarizedExpenses
        {
            get
            {
                return _menuItemSummarizedExpenses;
            }
            set
            {
                // Compares through the getter, so assigning the collection that is already held
                // raises no notifications.
                if (object.Equals(MenuItemSummarizedExpenses, value))
                    return;
                _menuItemSummarizedExpenses = value;
                // ExpensesResume is derived from this collection's count, so it is refreshed
                // together with it.
                OnPropertyChanged("ExpensesResume");
                OnPropertyChanged("MenuItemSummarizedExpenses");
            }
        }

        public string ExpensesResume {
            get
            {
                // Count plus a localized word; with 3 items this gives "3 " followed by the
                // literal for NewReportPage_Expenses.
                return string.Format("{0} {1}", MenuItemSummarizedExpenses.Count(), LiteralsHelper.GetLiteral("NewReportPage_Expenses")) ;
            }
        }

        public string SelectedReportRuleStr
        {
            get
            {
                return _selectedReportRule;
            }
            set
            {
                if (string.Equals(SelectedReportRuleStr, value, StringComparison.Ordinal)) return;
                _selectedReportRule = value;
                // Same mapping as SelectedWorkflowStr: the placeholder clears the rule; otherwise
                // the first rule whose RuleName matches is used.
                IsEmptySelectedReportRule = value.Equals(NoSelectedValue);
                SelectedReportRule = !IsEmptySelectedReportRule? ReportRules.FirstOrDefault(x => x.RuleName == value): null;
                // RuleId is only written once ReportData exists and a matching rule was found.
                if (SelectedReportRule != null && ReportData != null) ReportData.RuleId = SelectedReportRule.Id;
                OnPropertyChanged(nameof(SelectedReportRuleStr));
            }
        }

        public IReportRuleRepository ReportRuleRepository => _reportRuleRepository;

        public NewReportViewModel(IProfileManager profileManager,
                                  IReportRepository reportRepository,
                                  IReportService reportService,
                                  IExpenseRepository expenseRepository,
                                  IMileageExpenseRepository mileageExpenseRepository,
                                  IWorkflowRepository workflowRepository,
                                  ISynchronizer synchronizer,
                                  IConnectivityManager connectivityManager,
                                  IReportRuleRepository reportRuleRepository,
                                  IReportDynamicFieldRepository reportDynamicFieldRepository,
                                  IDynamicFieldValueRepository dynamicFieldValueRepository,
                                  IDynamicFieldViewModelFactory dynamicFieldViewModelFactory,
                                  IViewNavigation navigation,
                                  IMastersService masterService,
                                  ITimeHandler timeHandler,
                                  IDynamicFieldManager dynamicFieldManager,
                                  IDynamicFieldValueManager dynamicFieldValueManager,
                                  IDynamicFieldViewModelManager dynamicFieldViewModelManager) :
            base(navigation,
                 connectivityManager,
                 masterService,
                 workflowRepository,
                 profileManager,
                 dynamicFieldValueRepository,
                 reportDynamicFieldRepository,
                 dynamicFieldViewModelFactory,
                 dynamicFieldManager,
                 dynamicFieldValueManager,
                 dynamicFieldViewModelManager)
        {
            _reportService = reportService;
            _reportRepository = reportRepository;
            _expenseRepository = expenseRepository;
            _mileageExpenseRepository = mileageExpenseRepository;
            _reportRuleRepository = reportRuleRepository;
            _syncronization = synchronizer;
            _timeHandler = timeHandler;

            // Commands are created once here; neither has a CanExecute check, so SaveReport keeps
            // its own guard.
            AddExpensesCommand = new Command(AddExpenses);
            SaveCommand = new Command(SaveReport);
            MenuItemSummarizedExpenses = new ObservableCollection<MenuItemSummarizedExpense>();
            // Starts editable; LoadData may lock the name when the profile forbids edits and a
            // name was supplied.
            CanEditReportName = true;
        }

        public override void OnActivated()
        {
            // LoadData is async void and returns at its first await, so the lines below can run
            // before a custom report name has been fetched.
            LoadData();
            CanSaveReport = true;
            base.OnActivated();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Adding items to the collection on another page raises no ExpensesResume change, so
            // the count text is refreshed each time this page shows again.
            OnPropertyChanged(nameof(ExpensesResume));
        }

        private async void LoadData()
        {
            // Both pickers start in the empty state until a default or single choice is applied
            // further down.
            IsEmptySelectedWorkflow = true;
            IsEmptySelectedReportRule = true;
            _userProfile = ProfileManager.GetActiveProfile();
            _masterUserId = _userProfile.IdMaster;

            ReportsGaldetecPeriodosVisible = _userProfile.HasReportsGaldetecPeriods;
            LabelReportStartDate = Resources.Resources.Dictionary["NewReportPage_StartDate"] + " *";
            LabelReportEndDate = Resources.Resources.Dictionary["NewReportPage_EndDate"] + " *";

            // Index 0 of the picker list is always the placeholder with id -1, ahead of the real
            // entries.
            var workflowsItemsPicker = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue, 0)
            };

            Workflows = new List<Workflow>();
            // Only expense workflows of the master profile that are not removed, ordered by name.
            var workflows = _workflowRepository.Select(x => !x.IsRemoved && x.IdProfile == _masterUserId && x.Type == WorkflowTypeEnum.Expense).OrderBy(x => x.Name);
            if (workflows != null)
            {
                foreach (var workflow in workflows)
                {
                    workflowsItemsPicker.Add(new ExtendedPickerModel(workflow.Id, workflow.Name, workflow.Hits));
                    Workflows.Add(workflow);
                }

                WorkflowsStr = workflowsItemsPicker;

                // The plain picker shows only with more than one workflow and when the profile
                // does not use the filterable workflow view.
                ShowWorkflowsPicker = Workflows != null && Workflows.Count() > 1 && !_userProfile.FilterableWorkflows;
                ShowFilterableWorkflows = _userProfile.FilterableWorkflows;

                // True when there is at least one ready, unreported, non-removed expense or at
                // least one unreported, non-removed mileage entry for the master profile.
                HasExpenses = _expenseRepository.Count(x => x.State == (int)ExpenseStateEnum.Ready && !x.IsRemoved && x.IdProfile == Convert.ToInt32(_userProfile.IdMaster) && x.ReportId == null) > 0 ||
                              _mileageExpenseRepository.Count(x => !x.IsRemoved && x.IdProfile == Convert.ToInt32(_userProfile.IdMaster) && x.ReportId == null) > 0;
            }

            // Rules are loaded only for profiles with report rules active; otherwise ReportRules
            // and its picker are not touched here.
            if (_userProfile.ReportRulesActive)
            {
                var reportRulesItemsPicker = new ObservableCollection<ExtendedPickerModel>
                {
                    new ExtendedPickerModel(-1, NoSelectedValue, 0)
                };

                ReportRules = new List<DTO.ReportRule>();
                var reportRules = _reportRuleRepository.Select(x => !x.IsRemoved && x.IdProfile == _masterUserId);
                if (reportRules != null)
                {
                    foreach (var reportRule in reportRules)
                    {
                        reportRulesItemsPicker.Add(new ExtendedPickerModel(reportRule.Id, reportRule.RuleName, reportRule.Hits));
                        ReportRules.Add(reportRule);
                    }

                    ReportRulesStr = reportRulesItemsPicker;
                    // As with workflows, the rule picker is needed only when there is more than
                    // one rule.
                    HasReportRules = ReportRules != null && ReportRules.Count() > 1;
                }
            }

            var dynamicFields = _dynamicFieldManager.GetReportDynamicFields(_userProfile.IdProfile, _ownerUserId);
            // Existing view models are passed in so the manager can reuse or rebuild them; no
            // report exists yet, hence the null first argument.
            DynamicFields = _dynamicFieldViewModelManager.LoadDynamicFields(null, dynamicFields, DynamicFields);
            HasDynamicFields = DynamicFields.Any();

            // The draft starts with a zero amount in the Borrador state; it must exist before the
            // default workflow below is applied.
            ReportData = new Report
            {
                Ammount = 0,
                UserName = _userProfile.UserName,
                State = ReportStateEnum.Borrador
            };

            if (_userProfile.DefaultWorkflowId != null && Workflows != null && Workflows.Any(x => x.Id == _userProfile.DefaultWorkflowId))
            {
                // Applied through SelectedWorkflowStr so the picker text, SelectedWorkflow and
                // ReportData.WorkflowId all change together.
                SelectedWorkflowStr = Workflows.FirstOrDefault(x => x.Id == _userProfile.DefaultWorkflowId).Name;
            }

            if (_userProfile.HasCustomReportName)
            {
                // A custom name is requested only when the network is up; offline, or when the
                // service returns an empty string, the report keeps a null name.
                if (_connectivityManager.IsNetworkAvailable)
                {
                    ReportData.Name = await _reportService.GetCostumerReportName<string>();

                    if (string.IsNullOrEmpty(ReportData.Name))
                    {
                        ReportData.Name = null;
                    }
                    ReportName = ReportData.Name;
                }
                else
                {
                    ReportData.Name = null;
                }

            }

            // The name is locked only when the profile forbids editing and a name is actually
            // present, so an empty name can still be typed in.
            if (!_userProfile.ReportNameEditable && !string.IsNullOrEmpty(ReportName))
            {
                CanEditReportName = false;
            }

            // A single workflow is assigned directly, since the picker is hidden in that case.
            if (Workflows != null && Workflows.Count() == 1)
            {
                ReportData.WorkflowId = Workflows.FirstOrDefault().Id;
            }

            // Likewise, a single rule is assigned without the user choosing it.
            if (ReportRules != null && ReportRules.Count() == 1)
            {
                ReportData.RuleId = ReportRules.FirstOrDefault().Id;
            }

            IsFirstTime = false;
        }

        private async void SaveReport()
        {
            // Stops on failed validation or when a save is already in progress.
            if (!ValidateModel() || !CanSaveReport)
                return;

            // Cleared before the awaits below so a second tap cannot store the report twice; it
            // becomes true again on the next activation.
            CanSaveReport = false;

            ReportData.Name = ReportName;
            ReportData.Date = _timeHandler.GetUTCDate();
            ReportData.ShowClock = true;

            // A fresh hash from the current UTC date gives this report its own seed value.
            ReportData.Seed = ReportData.GetDTOUniqueHash(generateNewHash: true, date: _timeHandler.GetUTCDate());

            if (_userProfile.HasReportsGaldetecPeriods)
            {
                // Periods are only formatted and copied for profiles that use them; otherwise
                // StartPeriod and EndPeriod stay unset.
                FormatPeriods();

                ReportData.StartPeriod = StartDateValue;
                ReportData.EndPeriod = EndDateValue;
            }

            ReportData.ExpensesToAdd = GetExpenseExternalId();

            // Inside this context the report is added and each chosen expense gets its
            // ReportIdentifier, which exists only after Add returns.
            using (_syncronization.CreateNoSynchronizationContext())
            {
                ReportData = _reportRepository.Add(ReportData);
                foreach (var item in MenuItemSummarizedExpenses)
                {
                    item.SummarizedExpense.ReportId = ReportData.ReportIdentifier;

                    // Exact type checks pick the repository, so an item that is neither Expense
                    // nor Mileage gets its ReportId set in memory but is not stored.
                    if (item.SummarizedExpense.GetType() == typeof(Expense))
                    {
                        _expenseRepository.Update((Expense)item.SummarizedExpense);
                    }

                    if (item.SummarizedExpense.GetType() == typeof(Mileage))
                    {
                        _mileageExpenseRepository.Update((Mileage)item.SummarizedExpense);
                    }
                }
            }

            // The report is marked modified, updated, given its dynamic field values and committed
            // for upward synchronization as one transaction.
            using (var context = _syncronization.CreateTransactionContext())
            {
                ReportData.SyncState = SynchronizationState.Modified;
                ReportData = _reportRepository.Update(ReportData);
                SaveDynamicFields();
                context.Commit<Data.Entities.Report>(SynchronizationDirection.Up);
            }

            // Starts a full upward synchronization once the local data is committed.
            _syncronization.Synchronize<Data.Entities.Advance>(null, SynchronizationDirection.FullUp);

            // Closes the page after saving; the save guard stays false until the page is activated
            // again.
            await Navigation.PopAsync();
        }

        async void AddExpenses()
        {
            // Periods are passed only for profiles that use them, so the next page can limit its
            // expenses by date; otherwise both are null.
            var navigationParameters = new AddExpensesToReportParameters
            {
                IsNewReport = true,
                ReportData = ReportData,
                StartPeriod = !_userProfile.HasReportsGaldetecPeriods? (DateTime?)null: StartDateValue,
                EndPeriod = !_userProfile.HasReportsGaldetecPeriods ? (DateTime?)null : EndDateValue,
                ExpensesData = MenuItemSummarizedExpenses
            };

            await Navigation.PushAsync<AddExpensesToReportViewModel, AddExpensesToReportParameters>(navigationParameters);
        }

        private void SaveDynamicFields()
        {
            // Fields left blank or whitespace-only are not stored.
            ReportData.DynamicFieldValues = DynamicFields.Select(i => i.GetDynamicFieldValue()).Where(v => !string.IsNullOrWhiteSpace(v.Value));

            // Values already stored for this report are deleted first, so a repeated save replaces
            // them instead of adding copies.
            _dynamicFieldValueRepository.DeleteByExternalId(ReportData.RepositoryId.ToString());

            foreach (var item in ReportData.DynamicFieldValues)
            {
                // Each value is tied to the report through its repository id as a string.
                item.ExternalId = ReportData.RepositoryId.ToString();
            }

            _dynamicFieldValueRepository.Add(ReportData.DynamicFieldValues);
        }

        private List<string> GetExpenseExternalId()
        {
            // Resets the report's list; SaveReport then overwrites it with the value returned
            // here.
            ReportData.ExpensesToAdd = new List<string>();
            var lstExpenses = MenuItemSummarizedExpenses.Select(i => i.SummarizedExpense.ExternalId).ToList();
            // With no chosen expenses a new empty list is returned; otherwise the external ids
            // follow the collection's order.
            if (!lstExpenses.Any())
            {
                return new List<string>();
            }
            else
            {
                return lstExpenses;
            }
        }
    }
}
