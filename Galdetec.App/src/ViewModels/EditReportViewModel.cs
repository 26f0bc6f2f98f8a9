/*
 * Edits a stored report's name, filter workflow, dynamic fields and optional start and end period.
 * Initialize receives the report, and must run before OnActivated because LoadData reads it.
 * LoadData fills the workflow picker, decides which workflow is selected and whether the picker is
 * shown, and loads dynamic fields and periods; OnActivated then enables saving. SaveReport
 * validates, copies the edited values back into the report, updates the repository and the dynamic
 * field values, and pops the page.
 */
using Galdetec.App.ViewModels.NavigationParameters;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.Service.Http.Interfaces;
using Xamarin.Forms;
using Galdetec.App.DTO;
using Galdetec.App.Components;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Resources;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Core.Views;
using Galdetec.App.DTO.Enum;
using System;

namespace Galdetec.App.ViewModels
{
	public class EditReportViewModel : BaseReportViewModel, IParametizableViewModel<EditReportParameters>
	{
		EditReportParameters _reportParameters;
		Report _reportData;

		readonly IReportRepository _reportRepository;
		readonly int _ownerUserId;

		private ICommand _saveReportCommand;
		public ICommand SaveReportCommand
		{
			get => _saveReportCommand;
			set
			{
				if (object.Equals(_saveReportCommand, value)) return;
				_saveReportCommand = value;
				OnPropertyChanged(nameof(SaveReportCommand));
			}
		}

		/// <summary>
		/// Also serves as a re-entry guard. SaveReport clears it before working, so a second tap
		/// returns at once, and OnActivated sets it again.
		/// </summary>
		private bool _canSaveReport;
		public bool CanSaveReport
		{
			get
			{
				return _canSaveReport;
			}
			set
			{
				if (_canSaveReport == value) return;
				_canSaveReport = value;
				OnPropertyChanged(nameof(CanSaveReport));
			}
		}

		public override string SelectedWorkflowStr
		{
			get => _selectedWorkflow;
			set
			{
				// The chosen name is mapped back to its workflow; the placeholder clears it.
				if (string.Equals(_selectedWorkflow, value, StringComparison.Ordinal)) return;
				_selectedWorkflow = value;
				IsEmptySelectedWorkflow = value.Equals(NoSelectedValue);
				// Matched by name, so if two workflows share a name the first one in the list is
				// chosen.
				SelectedWorkflow = !IsEmptySelectedWorkflow ? Workflows.FirstOrDefault(x => x.Name == value) : null;
				OnPropertyChanged(nameof(SelectedWorkflowStr));
				OnPropertyChanged(nameof(SelectedValue));
			}
		}

		public EditReportViewModel(IReportRepository reportRepository, IWorkflowRepository workflowRepository,
			IProfileManager profileManager, IConnectivityManager connectivityManager, IMastersService masterService,
			IViewNavigation navigation, IReportDynamicFieldRepository reportDynamicFieldRepository, IDynamicFieldValueRepository dynamicFieldValueRepository, IDynamicFieldViewModelFactory dynamicFieldViewModelFactory, IDynamicFieldManager dynamicFieldManager,
            IDynamicFieldValueManager dynamicFieldValueManager, IDynamicFieldViewModelManager dynamicFieldViewModelManager) :
			base(navigation, connectivityManager, masterService, workflowRepository, profileManager, dynamicFieldValueRepository, reportDynamicFieldRepository, dynamicFieldViewModelFactory, dynamicFieldManager, dynamicFieldValueManager, dynamicFieldViewModelManager)
		{
			_reportRepository = reportRepository;
			SaveReportCommand = new Command(SaveReport);
		}

        public override void OnActivated()
        {
            LoadData();
            CanSaveReport = true;
        }

		private void LoadData()
		{
			IsEmptySelectedReportRule = false;
			_userProfile = ProfileManager.GetActiveProfile();
			IsEmptySelectedWorkflow = true;

			// The placeholder entry with id -1 and a count of 0 is always first, even when no
			// workflows load.
			var workflows = new ObservableCollection<ExtendedPickerModel> { new ExtendedPickerModel(-1, NoSelectedValue, 0) };

			ReportName = _reportData.Name;
			CanEditReportName = _userProfile.ReportNameEditable;

			Workflows = new List<Workflow>();
			
			ShowFilterableWorkflows = _userProfile.FilterableWorkflows;

			//Workflow
			var workflowsSort = _workflowRepository.Select(x => !x.IsRemoved
															&& x.IdProfile == _userProfile.IdMaster
															&& x.Type == WorkflowTypeEnum.Filter)
													.OrderBy(x => x.Name);

			// Workflows holds only real workflows, while the picker list also holds the
			// placeholder.
			if (workflowsSort != null)
			{
				foreach (var workflow in workflowsSort)
				{
					workflows.Add(new ExtendedPickerModel(workflow.Id, workflow.Name, workflow.Hits));
					Workflows.Add(workflow);
				}

				WorkflowsStr = workflows;
                // Needs at least two real workflows. With a single workflow the picker stays
                // hidden, and it stays hidden whenever the profile uses filterable workflows.
                ShowWorkflowsPicker = Workflows != null && Workflows.Count > 1 && !_userProfile.FilterableWorkflows;
			}

			if (_reportData.WorkflowId.HasValue) //Report has WorkflowId
			{
				// IsRemoved is not filtered here, so a removed workflow is still found and handled
				// below.
				var workflow = _workflowRepository.FirstOrDefault(x => x.Id == _reportData.WorkflowId
																	&& x.IdProfile == _userProfile.IdMaster
																	&& x.Type == WorkflowTypeEnum.Filter);

				if (workflow != null)//Workflow exists in the db
				{
					// A removed workflow, or one not among the profile's loaded workflows, forces
					// the picker visible so the user can pick a valid one.
					if (workflow.IsRemoved)
						ShowWorkflowsPicker = true;
					else if (!Workflows.Any(x => x.Id == _reportData.WorkflowId))
						ShowWorkflowsPicker = true; //Could not find the workflow on profile, picker will be available to the user to edit the worlkflow and save

                    // Filterable workflows hide the picker regardless of the checks above.
                    ShowWorkflowsPicker &= !_userProfile.FilterableWorkflows; //Hide workflows picker
                    
                    //if workflow is removed or not in workflow list of profile, show picker and put an Empty value to the user have to choose a valid workflow
                    if (workflow.IsRemoved || !Workflows.Any(x => x.Id == _reportData.WorkflowId))
						SelectedWorkflowStr = NoSelectedValue;
					else
						SelectedWorkflowStr = workflow.Name;
					
				}
				else //Deleted Workflow in the past, show picker and put an Empty value to the user have to choose a valid workflow
				{
					// The workflow no longer exists at all, so the placeholder is selected.
					ShowWorkflowsPicker = !_userProfile.FilterableWorkflows;
					SelectedWorkflowStr = NoSelectedValue;
				}
			}
			else if(!_userProfile.FilterableWorkflows)//Workflows list is not empty, but report does not contain WorkflowId
			{
				// default(int?) is null, so this only checks that a default workflow id is set.
				if (_userProfile.DefaultWorkflowId != default(int?)) //has default workflow id
				{
                    // Falls back to no selection if the default workflow id is not among the loaded workflows.
                    SelectedWorkflowStr = Workflows.FirstOrDefault(x => x.Id == _userProfile.DefaultWorkflowId)?.Name ?? NoSelectedValue;
                }
            }

            // Gets the profile's dynamic field definitions. The manager then builds field view
            // models for this report, receiving the current DynamicFields as well.
            var values = _dynamicFieldManager.GetReportDynamicFields(
                _userProfile.IdProfile,
                _ownerUserId);

            DynamicFields = _dynamicFieldViewModelManager.LoadDynamicFields(
                _reportData.ReportIdentifier,
                values,
                DynamicFields,
                true);

            HasDynamicFields = DynamicFields.Any();

			// Periods load only for profiles that have them. A missing start or end becomes the
			// default DateTime, which shows a time of 00:00:00.
			if (_userProfile.HasReportsGaldetecPeriods)
			{
                ReportsGaldetecPeriodosVisible = _userProfile.HasReportsGaldetecPeriods;
				// Editing the periods needs both parameters to be present and their
				// CandEditReportPeriods flag to be set.
				CanEditGaldetecReportPeriods = (_reportParameters != null && _reportParameters.CandEditReportPeriods);

				StartDateValue = _reportData.StartPeriod.GetValueOrDefault().Date;
                EndDateValue = _reportData.EndPeriod.GetValueOrDefault().Date;

				// Uses 24-hour format, so a period starting at 2:05 pm shows as 14:05:00.
				StartTimeValue = _reportData.StartPeriod.GetValueOrDefault().ToString("HH:mm:ss");
				EndTimeValue = _reportData.EndPeriod.GetValueOrDefault().ToString("HH:mm:ss");
			}

			IsFirstTime = false;
		}

		private async void SaveReport()
		{
			// Validation runs first, so an invalid form leaves CanSaveReport true and can be
			// retried.
			if (!ValidateModel() || !CanSaveReport) return;
			CanSaveReport = false;


			// Re-reads the live report by profile and RepositoryId, skipping removed ones. If none
			// is found nothing is written, but the page still closes.
			var report = _reportRepository.FirstOrDefault(x => x.IdProfile == _userProfile.IdProfile
															&& !x.IsRemoved
															&& x.RepositoryId == _reportData.RepositoryId);

			if (report != null)
			{
				_reportData.Name = ReportName;

				// A placeholder selection leaves SelectedWorkflow null, which clears the report's
				// workflow.
				if (SelectedWorkflow != null)
					_reportData.WorkflowId = SelectedWorkflow.Id;
				else
					_reportData.WorkflowId = null;
                
                _reportData.DynamicFieldValues = _dynamicFieldViewModelManager.GetDynamicFieldValues(_reportData.ReportIdentifier, DynamicFields);

                if (_userProfile.HasReportsGaldetecPeriods)
				{
					// The base class formats the period values before the dates are copied into
					// the report.
					FormatPeriods();

					_reportData.StartPeriod = StartDateValue;
					_reportData.EndPeriod = EndDateValue;
				}

				_reportRepository.Update(_reportData);
                // Field values are saved separately, keyed by the report identifier, after the
                // report row is updated.
                _dynamicFieldValueManager.SaveReportDynamicFieldValues(_reportData.DynamicFieldValues, _reportData.ReportIdentifier);
            }

			await Navigation.PopAsync();
		}

		/// <summary>
		/// Only stores the report; loading happens later in OnActivated.
		/// </summary>
		public void Initialize(EditReportParameters parameters)
		{
			_reportParameters = parameters;
			_reportData = _reportParameters.Report;
		}
	}
}
