/*
 * Drives the screen for creating, editing, duplicating and deleting a mileage expense, where the
 * amount field holds a distance in the profile's unit. Initialize stores the navigation
 * parameters. OnActivated then fills the pickers with LoadMasters and maps ExpenseData onto them
 * with LoadData; the order matters because LoadData looks up payment types, categories, routes and
 * groups in the lists LoadMasters builds. ExpenseData is the state shared by every method and is
 * treated as a Mileage throughout; the route and group picker setters write their ids straight
 * into it. The distance comes from a chosen route, a map itinerary or typing, and DeleteDistance
 * and DistanceTapped switch between these modes, while synchronization messages refresh the sync
 * fields and the notification area.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Components;
using Galdetec.App.Core.Connectivity;
using Galdetec.App.Core.Helpers;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services.Interfaces;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.ViewModels.NavigationParameters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Galdetec.App.ViewModels
{
    [SuppressMessage("Microsoft.Naming", "CA1001",
        Justification =
            "This class doesn't need to implements IDisposable considering that already subscribed objects will be destroyed themselves.")]
    public class MileageExpenseViewModel : BaseExpenseViewModel, IParametizableViewModel<ExpenseParameters>
    {
        #region Properties

        /// <summary>
        /// Route and mileage group sources for the two pickers built in LoadMasters, which keeps
        /// only non-removed rows of the current user.
        /// </summary>
        private readonly IRouteRepository _routeRepository;
        private readonly IMileageGroupRepository _mileageGroupRepository;
        /// <summary>
        /// Checked by OpenGoogleMapsAsync before the map page is opened.
        /// </summary>
        private readonly IConnectivityManager _connectivityManager;
        /// <summary>
        /// Used only by GetMapUrl, when a duplicated itinerary needs a fresh map.
        /// </summary>
        private readonly IGoogleMapsService _googleMapsService;

        public IRouteRepository RouteRepository => _routeRepository;

        public IMileageGroupRepository MileageGroupRepository => _mileageGroupRepository;

        private DateTime _date;
        /// <summary>
        /// Raised by DistanceTapped after the user agrees to type the distance by hand and the tap
        /// came from an ExtendedEntry, so the view can react to the amount being unlocked.
        /// </summary>
        public delegate void FocusAmmountEventEventAction();

        public event FocusAmmountEventEventAction FocusAmmountEvent;

        /// <summary>
        /// A new date is kept only if the expense is summarized out of period or the date fits the
        /// report periods (CanSetDateByReportPeriods). Otherwise the field snaps back to the stored
        /// expense date, or to today when none is stored, and only Date is notified so the picker
        /// shows the old value again. Example: with 3 March stored, picking a date outside every
        /// period leaves Date at 3 March.
        /// </summary>
        public DateTime Date
        {
            get => _date;
            set
            {
                if (DateTime.Equals(_date, value))
                {
                    return;
                }

                if (IsSummarizedOutOfPeriod() || CanSetDateByReportPeriods(value))
                {
                    _date = value;
                    OnPropertyChanged("Date");
                    OnPropertyChanged("HasDate");
                    // Once a date is accepted, an out-of-period flag passed in by navigation is
                    // cleared.
                    if (ExpenseParameters != null && ExpenseParameters.ExpenseOutOfPeriod != null)
                    {
                        ExpenseParameters.ExpenseOutOfPeriod = false;
                    }
                }
                else
                {
                    // A null or MinValue stored date makes the comparison false, so today is used
                    // in that case.
                    _date = (ExpenseData?.Date?.Date > DateTime.MinValue ? ExpenseData?.Date?.Date : DateTime.Today) ?? default(DateTime);
                    OnPropertyChanged("Date");
                }
            }
        }

        private string _selectedMileageGroupStr;

        /// <summary>
        /// Bound to the group picker by name. An empty string or the NoSelectedValue placeholder
        /// marks the group empty and clears MileageGroupId, and a known name copies that group's Id
        /// into the Mileage. A non-empty name that matches no loaded group leaves
        /// SelectedMileageGroup null and MileageGroupId unchanged. ExpenseData must be a Mileage
        /// when this runs.
        /// </summary>
        public string SelectedMileageGroupStr
        {
            get => _selectedMileageGroupStr;
            set
            {
                if (string.Equals(_selectedMileageGroupStr, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedMileageGroupStr = value;

                OnPropertyChanged("SelectedMileageGroupStr");

                IsEmptyMileageGroup = string.IsNullOrEmpty(value) || value.Equals(NoSelectedValue);

                // Lookup is by display name, so if two groups share a name the first one in
                // MileageGroups, which LoadMasters orders by name, is taken.
                SelectedMileageGroup = !IsEmptyMileageGroup ? MileageGroups.FirstOrDefault(x => x.Name == value) : null;

                if (SelectedMileageGroup != null)
                {
                    (ExpenseData as Mileage).MileageGroupId = SelectedMileageGroup.Id;
                }

                if (IsEmptyMileageGroup)
                {
                    (ExpenseData as Mileage).MileageGroupId = null;
                }
            }
        }

        private string _mileageGroupTitle;

        public string MileageGroupTitle
        {
            get => _mileageGroupTitle;
            set
            {
                if (string.Equals(_mileageGroupTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                _mileageGroupTitle = value;
                OnPropertyChanged("MileageGroupTitle");
            }
        }

        /// <summary>
        /// Set in LoadMasters to the distance literal followed by the unit, for example "(Km)".
        /// </summary>
        private string _mileageDistanceLabel;

        public string MileageDistanceLabel
        {
            get => _mileageDistanceLabel;
            set
            {
                if (string.Equals(_mileageDistanceLabel, value, StringComparison.Ordinal))
                {
                    return;
                }
                _mileageDistanceLabel = value;
                OnPropertyChanged("MileageDistanceLabel");
            }
        }

        /// <summary>
        /// Set by the SelectedMileageGroupStr setter and by LoadData for a new expense.
        /// </summary>
        private bool _isEmptyMileageGroup;

        public bool IsEmptyMileageGroup
        {
            get => _isEmptyMileageGroup;
            set
            {
                if (_isEmptyMileageGroup == value)
                {
                    return;
                }
                _isEmptyMileageGroup = value;
                OnPropertyChanged("IsEmptyMileageGroup");
            }
        }

        private bool _hasMileageGroupsSelectable;

        public bool HasMileageGroupsSelectable
        {
            get => _hasMileageGroupsSelectable;
            set
            {
                if (_hasMileageGroupsSelectable == value)
                {
                    return;
                }
                _hasMileageGroupsSelectable = value;
                OnPropertyChanged("HasMileageGroupsSelectable");
            }
        }


        /// <summary>
        /// As built by LoadMasters, the first item is the placeholder with id -1, followed by one
        /// item per group with its hit count.
        /// </summary>
        private ObservableCollection<ExtendedPickerModel> _mileageGroupsStr;

        public ObservableCollection<ExtendedPickerModel> MileageGroupsStr
        {
            get => _mileageGroupsStr;
            set
            {
                if (Equals(MileageGroupsStr, value))
                {
                    return;
                }
                _mileageGroupsStr = value;
                OnPropertyChanged("MileageGroupsStr");
            }
        }

        /// <summary>
        /// Domain objects behind the group picker, in the same order as MileageGroupsStr without
        /// the placeholder; the name lookups in the setters search this list.
        /// </summary>
        private IList<MileageGroup> _mileageGroups;

        public IList<MileageGroup> MileageGroups
        {
            get => _mileageGroups;
            set
            {
                if (Equals(MileageGroups, value))
                {
                    return;
                }
                _mileageGroups = value;
                OnPropertyChanged("MileageGroups");
            }
        }

        private MileageGroup _selectedMileageGroup;

        public MileageGroup SelectedMileageGroup
        {
            get => _selectedMileageGroup;
            set
            {
                if (Equals(_selectedMileageGroup, value))
                {
                    return;
                }
                _selectedMileageGroup = value;
                OnPropertyChanged("SelectedMileageGroup");
            }
        }

        private string _selectedRouteStr;

        /// <summary>
        /// Choosing a known route makes its stored distance the amount, locks the amount field,
        /// hides the map button and shows the remove-distance action. Any other value unlocks the
        /// field and shows the map button. Example: a route with Distance 42.5 sets the amount to
        /// 42.5 and IsAmmountEditable to false. As with groups, an empty or placeholder value
        /// clears RouteId, while an unknown non-empty name leaves RouteId as it was.
        /// </summary>
        public string SelectedRouteStr
        {
            get => _selectedRouteStr;
            set
            {
                if (string.Equals(_selectedRouteStr, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedRouteStr = value;
                OnPropertyChanged("SelectedRouteStr");

                IsEmptyRoute = string.IsNullOrEmpty(value) || value.Equals(NoSelectedValue);

                SelectedRoute = !IsEmptyRoute ? Routes.FirstOrDefault(x => x.Name == value) : null;

                if (SelectedRoute != null)
                {
                    (ExpenseData as Mileage).RouteId = SelectedRoute.Id;
                    SetAmmount(Convert.ToDecimal(SelectedRoute.Distance));
                    IsAmmountEditable = false;
                    MapVisible = false;
                    RemoveDistanceVisible = true;
                }
                else
                {
                    IsAmmountEditable = true;
                    MapVisible = true;
                    RemoveDistanceVisible = false;
                }

                if (IsEmptyRoute)
                {
                    (ExpenseData as Mileage).RouteId = null;
                }
            }
        }

        /// <summary>
        /// Filled from the literals in LoadMasters, like the other titles.
        /// </summary>
        private string _routeTitle;

        public string RouteTitle
        {
            get => _routeTitle;
            set
            {
                if (string.Equals(_routeTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                _routeTitle = value;
                OnPropertyChanged("RouteTitle");
            }
        }

        private string _mapLabel;

        public string MapLabel
        {
            get => _mapLabel;
            set
            {
                if (string.Equals(_mapLabel, value, StringComparison.Ordinal))
                {
                    return;
                }
                _mapLabel = value;
                OnPropertyChanged("MapLabel");
            }
        }

        private bool _isEmptyRoute;

        public bool IsEmptyRoute
        {
            get => _isEmptyRoute;
            set
            {
                if (_isEmptyRoute == value)
                {
                    return;
                }
                _isEmptyRoute = value;
                OnPropertyChanged("IsEmptyRoute");
            }
        }

        /// <summary>
        /// True after LoadMasters finds at least one non-removed route for the current user.
        /// </summary>
        private bool _hasRoutes;

        public bool HasRoutes
        {
            get => _hasRoutes;
            set
            {
                if (_hasRoutes == value)
                {
                    return;
                }
                _hasRoutes = value;
                OnPropertyChanged("HasRoutes");
            }
        }

        /// <summary>
        /// Route picker items, built like MileageGroupsStr with the -1 placeholder first.
        /// </summary>
        private ObservableCollection<ExtendedPickerModel> _routesStr;

        public ObservableCollection<ExtendedPickerModel> RoutesStr
        {
            get => _routesStr;
            set
            {
                if (Equals(RoutesStr, value))
                {
                    return;
                }
                _routesStr = value;
                OnPropertyChanged("RoutesStr");
            }
        }

        /// <summary>
        /// Routes behind the picker, ordered by name; SelectedRouteStr and LoadData search this
        /// list.
        /// </summary>
        private IList<Route> _routes;

        public IList<Route> Routes
        {
            get => _routes;
            set
            {
                if (Equals(Routes, value))
                {
                    return;
                }
                _routes = value;
                OnPropertyChanged("Routes");
            }
        }

        private Route _selectedRoute;

        public Route SelectedRoute
        {
            get => _selectedRoute;
            set
            {
                if (Equals(_selectedRoute, value))
                {
                    return;
                }
                _selectedRoute = value;
                OnPropertyChanged("SelectedRoute");
            }
        }

        /// <summary>
        /// A State of 0 counts as no state, and a missing ExpenseData also gives false.
        /// </summary>
        public bool HasState => ExpenseData != null && ExpenseData.State != 0;

        private bool _isNewExpense;
        public bool IsNewExpense
        {
            get => _isNewExpense;
            set
            {
                if (_isNewExpense == value)
                {
                    return;
                }
                _isNewExpense = value;
                OnPropertyChanged("IsNewExpense");
            }
        }

        /// <summary>
        /// Guards AddMileageExpense against a second save. It is cleared at the start of a save,
        /// and this class sets it back to true only in OnActivated.
        /// </summary>
        private bool _canSaveExpense;

        public bool CanSaveExpense
        {
            get => _canSaveExpense;
            set
            {
                if (_canSaveExpense == value)
                {
                    return;
                }
                _canSaveExpense = value;
                OnPropertyChanged("CanSaveExpense");
            }
        }

        /// <summary>
        /// True while the distance is typed or comes from a map, and false while a route supplies
        /// it.
        /// </summary>
        private bool _mapVisible;

        public bool MapVisible
        {
            get => _mapVisible;
            set
            {
                if (_mapVisible == value)
                {
                    return;
                }
                _mapVisible = value;
                OnPropertyChanged("MapVisible");
            }
        }

        /// <summary>
        /// Shows the action bound to DeleteDistanceCommand. It is turned on whenever a route or an
        /// itinerary provides the distance.
        /// </summary>
        private bool _removeDistanceVisible;

        public bool RemoveDistanceVisible
        {
            get => _removeDistanceVisible;
            set
            {
                if (_removeDistanceVisible == value)
                {
                    return;
                }
                _removeDistanceVisible = value;
                OnPropertyChanged("RemoveDistanceVisible");
            }
        }

        /// <summary>
        /// SetNotificationArea rebuilds the working list and publishes it through
        /// NotificationAreaElements, whose getter reads the displayed list.
        /// </summary>
        private List<NotificationAreaElement> _notificationAreaElements;
        private List<NotificationAreaElement> _displayedNotificationAreaElements;

        // The weaver would take _notificationAreaElements for the backing field and skip every set of it.
        [PropertyChanged.DoNotCheckEquality]
        public List<NotificationAreaElement> NotificationAreaElements
        {
            get => _displayedNotificationAreaElements;
            set
            {
                // This is a reference comparison. SetNotificationArea assigns a new list on each
                // run, so every rebuild raises a change even when the contents are equal.
                if (Equals(NotificationAreaElements, value))
                {
                    return;
                }
                _displayedNotificationAreaElements = value;
                OnPropertyChanged("NotificationAreaElements");
            }
        }

        /// <summary>
        /// The command properties are assigned once in the constructor, and each one runs one of
        /// the async methods below.
        /// </summary>
        private ICommand _addMileageExpenseCommand;

        public ICommand AddMileageExpenseCommand
        {
            get => _addMileageExpenseCommand;
            set
            {
                if (Equals(_addMileageExpenseCommand, value))
                {
                    return;
                }
                _addMileageExpenseCommand = value;
                OnPropertyChanged("AddMileageExpenseCommand");
            }
        }

        private ICommand _deleteExpenseCommand;

        public ICommand DeleteExpenseCommand
        {
            get => _deleteExpenseCommand;
            set
            {
                if (Equals(_deleteExpenseCommand, value))
                {
                    return;
                }
                _deleteExpenseCommand = value;
                OnPropertyChanged("DeleteExpenseCommand");
            }
        }

        private ICommand _openGoogleMapsCommand;

        public ICommand OpenGoogleMapsCommand
        {
            get => _openGoogleMapsCommand;
            set
            {
                if (Equals(_openGoogleMapsCommand, value))
                {
                    return;
                }
                _openGoogleMapsCommand = value;
                OnPropertyChanged("OpenGoogleMapsCommand");
            }
        }

        private ICommand _deleteDistanceCommand;

        public ICommand DeleteDistanceCommand
        {
            get => _deleteDistanceCommand;
            set
            {
                if (Equals(_deleteDistanceCommand, value))
                {
                    return;
                }
                _deleteDistanceCommand = value;
                OnPropertyChanged("DeleteDistanceCommand");
            }
        }

        private ICommand _duplicateExpenseCommand;

        public ICommand DuplicateExpenseCommand
        {
            get => _duplicateExpenseCommand;
            set
            {
                if (Equals(_duplicateExpenseCommand, value))
                {
                    return;
                }
                _duplicateExpenseCommand = value;
                OnPropertyChanged("DuplicateExpenseCommand");
            }
        }

        /// <summary>
        /// The command parameter is the tapped view, which DistanceTapped uses to decide whether to
        /// raise FocusAmmountEvent.
        /// </summary>
        private ICommand _distanceTappedCommand;

        public ICommand DistanceTappedCommand
        {
            get => _distanceTappedCommand;
            set
            {
                if (Equals(_distanceTappedCommand, value))
                {
                    return;
                }
                _distanceTappedCommand = value;
                OnPropertyChanged("DistanceTappedCommand");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Most dependencies go to BaseExpenseViewModel. Only the route and group repositories, the
        /// connectivity manager and the maps service are stored here, and the mileage manager is
        /// reached through the inherited _mileageManager.
        /// </summary>
        public MileageExpenseViewModel(ICategoryRepository categoryRepository, IRouteRepository routeRepository,
            IMileageGroupRepository mileageGroupRepository, IPaymentTypeRepository paymentTypeRepository, IMileageManager mileageManager,
            IReportRepository reportRepository, IReportToReviewRepository reportToReviewRepository, IDynamicFieldViewModelFactory dynamicFieldViewModelFactory, IProfileManager profileManager, IReportManager reportManager,
            IProjectRepository projectRepository, IReportToReviewManager reportToReviewManager, ICategoryManager categoryManager, IDynamicFieldManager dynamicFieldManager,
            IConnectivityManager connectivityManager, IGoogleMapsService googleMapsService,
            IPaymentTypeManager paymentTypeManager, IExpenseManager expenseManager, IDynamicFieldValueManager dynamicFieldValueManager,
            IDynamicFieldViewModelManager dynamicFieldViewModelManager) : base
        (categoryRepository,
            paymentTypeRepository,
            reportRepository,
            reportToReviewRepository, dynamicFieldViewModelFactory, profileManager, reportManager, reportToReviewManager, projectRepository, categoryManager, dynamicFieldManager, paymentTypeManager, 
            expenseManager, mileageManager, dynamicFieldValueManager, dynamicFieldViewModelManager)
        {
            _routeRepository = routeRepository;
            _mileageGroupRepository = mileageGroupRepository;
            _connectivityManager = connectivityManager;
            _googleMapsService = googleMapsService;

            AddMileageExpenseCommand = new Command(async () => { await AddMileageExpense(); });
            DeleteExpenseCommand = new Command(async () => { await DeleteExpense(); });     
            // The working list starts empty; the displayed list stays null until
            // SetNotificationArea publishes one.
            _notificationAreaElements = new List<NotificationAreaElement>();
            OpenGoogleMapsCommand = new Command(async () => { await OpenGoogleMapsAsync(); });     
            DeleteDistanceCommand = new Command(async () => { await DeleteDistance(); });     
            DuplicateExpenseCommand = new Command(async () => { await DuplicateExpense(); });     

            DistanceTappedCommand = new Command(async (object sender) => { await DistanceTapped(sender); });

            // Registers the synchronization listeners that call RefreshData.
            Subscriptions();
        }
        #endregion
        #region Methods

        /// <summary>
        /// The parameters are read later by LoadFromParameters, LoadMasters, CanShowBin,
        /// SetNotificationArea and the Date setter. With null parameters, LoadMasters loads the
        /// current user's lists and CanShowBin returns false.
        /// </summary>
        public void Initialize(ExpenseParameters parameters)
        {
            ExpenseParameters = parameters;
        }

        /// <summary>
        /// Runs on every appearance. For an editable expense whose distance comes from an itinerary
        /// and not from a route, it locks the amount, shows the stored amount again with two
        /// decimals and switches the map button to its edit label. An expense that cannot be edited
        /// hides the remove-distance action.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            if (CanEdit)
            {
                if ((ExpenseData as Mileage).MileageItinerary != null && (ExpenseData as Mileage).MileageItinerary.Any())
                {
                    if (!(ExpenseData as Mileage).RouteId.HasValue)
                    {
                        IsAmmountEditable = false;
                        // The "0.00" format with the profile culture shows 12.5 as 12.50 or 12,50,
                        // depending on that culture's decimal separator.
                        AmmountStr = ExpenseData.Ammount.GetValueOrDefault(0).ToString("0.00", _profileManager.GetCultureInfo());
                        MapLabel = LiteralsHelper.GetLiteral("MileageMapPage_EditMap");
                        RemoveDistanceVisible = true;
                        // Raising ExpenseData refreshes the bindings that read through the expense
                        // object.
                        OnPropertyChanged("ExpenseData");
                        return;
                    }
                }
            }
            else
            {
                RemoveDistanceVisible = false;
                MapLabel = LiteralsHelper.GetLiteral("MileageMapPage_Map");
            }
        }

        /// <summary>
        /// Both handlers call RefreshData for any synchronization that touches reports or mileage,
        /// not only for this expense; RefreshData skips unsaved expenses.
        /// </summary>
        private void Subscriptions()
        {
            SubscribeToEvent<EntitySynchronizationFinished>((EntitySynchronizationFinished msg) =>
            {
                // Update ExpenseData if it's Report or Mileage
                if (msg.EntityType == typeof(Galdetec.App.Data.Entities.Report) || msg.EntityType == typeof(Galdetec.App.Data.Entities.Mileage))
                {
                    RefreshData();
                }
            });

            SubscribeToEvent<SynchronizationFinished>((SynchronizationFinished msg) =>
            {
                // Update ExpenseData if it's Report or Mileage
                if (((msg.Group?.Contains("expense")) ?? false) || ((msg.Group?.Contains("report")) ?? false))
                {
                    RefreshData();
                }
            });
        }

        /// <summary>
        /// Actions after OnActivated used to prevent Errors with CarouselPage
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();

            // LoadMasters must run first, because LoadData looks up payment types, categories,
            // routes and groups in the lists it fills and reads the UserProfile it sets.
            LoadMasters();
            LoadData();

            // Re-enables saving each time the page is activated.
            CanSaveExpense = true;
        }

        /// <summary>
        /// Fill the data structures with the expense received in the constructor
        /// </summary>
        public void LoadData()
        {
            // No loaded expense means a new mileage, so the defaults come from the profile's km
            // settings.
            if (ExpenseData == null)
            {
                ExpenseData = new Mileage();

                // A PaymentTypeKmId of 0 means no default, and a default id that is not in
                // PaymentMethods is ignored.
                if (UserProfile != null && UserProfile.PaymentTypeKmId != 0)
                {
                    PaymentType payment = PaymentMethods.FirstOrDefault(x => x.Id == UserProfile.PaymentTypeKmId);
                    if (payment != null)
                    {
                        SelectedPaymentMethodInt = payment.Id;
                        IsEmptyPaymentMehtod = false;
                    }
                }

                IsEmptySelectedCategory = true;
                // The same rule applies to the default km category: 0 or an unknown id leaves the
                // category empty.
                if (UserProfile != null && UserProfile.CategoryKmId != 0)
                {
                    Category category = Categories.FirstOrDefault(x => x.Id == UserProfile.CategoryKmId);
                    if (category != null)
                    {
                        SelectedCategoryStr = category.Name;
                        SelectedCategory = category;
                        IsEmptySelectedCategory = false;
                    }
                }

                IsEmptyMileageGroup = true;
                if (UserProfile != null && UserProfile.GroupKmId != 0)
                {
                    MileageGroup mileageGroup = MileageGroups.FirstOrDefault(x => x.Id == UserProfile.GroupKmId);
                    if (mileageGroup != null)
                    {
                        // Assigning the name goes through the SelectedMileageGroupStr setter,
                        // which also writes MileageGroupId into the new Mileage.
                        SelectedMileageGroupStr = mileageGroup.Name;
                        IsEmptyMileageGroup = false;
                    }
                }

                // When exactly one payment method exists it is selected, overriding the profile
                // default chosen above.
                if (PaymentMethods != null && PaymentMethods.Count() == 1)
                {
                    SelectedPaymentMethodInt = PaymentMethods.FirstOrDefault().Id;
                }

                SetDefaultCategoryAndSubCategory();

                // Likewise, a single available mileage group is selected, whatever the profile
                // default.
                if (MileageGroups != null && MileageGroups.Count() == 1)
                {
                    SelectedMileageGroupStr = MileageGroups.FirstOrDefault().Name;
                }

                IsEmptyRoute = true;

                // Both the stored date and the Date property are set; the property still goes
                // through the period check in its setter.
                ExpenseData.Date = DateTime.Today;
                Date = DateTime.Today;

                IsNewExpense = true;

                // A new expense starts in manual mode: the amount can be edited, the map button is
                // shown and there is no distance to remove.
                IsAmmountEditable = true;
                MapVisible = true;
                RemoveDistanceVisible = false;
                MapLabel = LiteralsHelper.GetLiteral("MileageMapPage_Map");
            }
            else
            {
                // The stored amount is shown first, and a route found below replaces it with the
                // route's distance through the SelectedRouteStr setter.
                AmmountStr = ExpenseData.Ammount.GetValueOrDefault(0).ToString("0.00", _profileManager.GetCultureInfo());
                if (ExpenseData.Date != null)
                {
                    Date = ExpenseData.Date.Value;
                }
                PaymentType payment = PaymentMethods.FirstOrDefault(x => x.Id == ExpenseData.PaymentTypeId);
                // These are id lookups against the lists filled in LoadMasters, so an id missing
                // from them, such as a removed route, yields null.
                Route route = Routes.FirstOrDefault(x => x.Id == (ExpenseData as Mileage).RouteId);
                MileageGroup mileageGroup = MileageGroups.FirstOrDefault(x => x.Id == (ExpenseData as Mileage).MileageGroupId);

                // ReportId is matched against the reports' ExternalId; GetReportById is the
                // fallback below.
                Report report = Reports.FirstOrDefault(x => x.ExternalId == ExpenseData.ReportId);
                Project project = null;
                if (ExpenseData.ProjectId != null && Projects != null)
                {
                    project = Projects.FirstOrDefault(x => x.Id == ExpenseData.ProjectId);
                }

                FillExpenseWithCategory();

                if (payment != null)
                {
                    SelectedPaymentMethodInt = payment.Id;
                }
                else
                {
                    SelectedPaymentMethodInt = ExpenseData.PaymentTypeId != null ? (int)ExpenseData.PaymentTypeId : 0;
                }

                if (route != null)
                {
                    SelectedRouteStr = route.Name;
                }
                else
                {
                    // An empty string differs from the initial null and passes the setter's
                    // equality check, so an expense whose route is not in Routes gets its RouteId
                    // set to null here.
                    SelectedRouteStr = "";
                }

                if (mileageGroup != null)
                {
                    SelectedMileageGroupStr = mileageGroup.Name;
                }
                else
                {
                    // The same holds for groups: an unknown MileageGroupId is cleared by assigning
                    // the empty name.
                    SelectedMileageGroupStr = "";
                }

                if (project != null)
                {
                    SelectedProjectStr = project.Name;
                }
                else
                {
                    SelectedProjectStr = "";
                }

                // Report periods are loaded for the expense date, or for MinValue when there is
                // none, before the report is selected.
                LoadReportsPeriods(ExpenseData.Date.GetValueOrDefault().Date);

                if (report != null)
                {
                    SelectedReportStr = report.Name;
                }
                else if (ExpenseData.ReportId != null)
                {
                    report = GetReportById((int)ExpenseData.ReportId);
                    if (report != null)
                    {
                        SelectedReportStr = report.Name;

                        // A report synchronized as read-only keeps the report picker locked.
                        if (report.SyncState == SynchronizationState.ReadOnlySynchronized)
                        {
                            IsReportEditable = false;
                        }
                    }
                }

                // An itinerary means the distance came from the map, so the map button switches to
                // edit and the distance can be removed.
                if ((ExpenseData as Mileage).MileageItinerary != null &&
                    (ExpenseData as Mileage).MileageItinerary.Any())
                {
                    MapLabel = LiteralsHelper.GetLiteral("MileageMapPage_EditMap");
                    RemoveDistanceVisible = true;
                }
                else
                {
                    MapLabel = LiteralsHelper.GetLiteral("MileageMapPage_Map");
                }

                // A route also allows removing the distance; RouteId here holds whatever the
                // SelectedRouteStr setter left above.
                if ((ExpenseData as Mileage).RouteId != null)
                {
                    RemoveDistanceVisible = true;
                }

                IsNewExpense = false;

                // The notification area is built only for existing expenses.
                SetNotificationArea();
            }

            OnPropertyChanged("CanEdit");
            OnPropertyChanged("CanDelete");

            IsFirstTime = false;
        }

        /// <summary>
        /// Reloads the stored mileage and copies only its ids, state, sync state, provider, amount
        /// and date onto the shown ExpenseData. The pickers and AmmountStr are left untouched.
        /// Unsaved expenses (Id 0) and records not found are skipped, and the notification area is
        /// rebuilt from the new state.
        /// </summary>
        private void RefreshData()
        {
            if (ExpenseData.Id != 0)
            {
                var mileageData = _mileageManager.GetMileage(ExpenseData.Id);

                if (mileageData != null)
                {
                    ExpenseData.ExternalId = mileageData.ExternalId;
                    ExpenseData.State = mileageData.State;
                    ExpenseData.SyncState = mileageData.SyncState;
                    ExpenseData.Provider = mileageData.Provider;
                    ExpenseData.Ammount = mileageData.Ammount;
                    ExpenseData.Date = mileageData.Date;

                    SetNotificationArea();
                }
            }
        }

        /// <summary>
        /// LoadMasters
        /// </summary>
        public void LoadMasters()
        {
            // The profile's Miles flag picks the unit suffix, so the label reads as the distance
            // literal followed by "(Mi)" or "(Km)".
            var unit = _profileManager.GetActiveProfile().Miles ? "Mi" : "Km";
            MileageDistanceLabel = LiteralsHelper.GetLiteral("MileageExpensePage_Distance") + " (" + unit + ")";
            MileageGroupTitle = LiteralsHelper.GetLiteral("MileageExpensePage_MileageGroup");
            RouteTitle = LiteralsHelper.GetLiteral("MileageExpensePage_Route");

            // In review mode the lists belong to the reviewed user and the report under review;
            // otherwise they belong to the current user.
            if (ExpenseParameters != null && ExpenseParameters.IsReview.HasValue && ExpenseParameters.IsReview.Value)
            {
                LoadReportsToReview(ExpenseParameters.ReportExternalId);
                LoadCategoriesToReview(ExpenseParameters.UserId);
                LoadSubCategoriesToReview(ExpenseParameters.UserId);
                LoadProjectToReview(ExpenseParameters.UserId);
                LoadPaymentTypesToReview(ExpenseParameters.UserId);
            }
            else
            {
                LoadReports();
                LoadCategories();
                LoadSubCategories();
                LoadProjects();
                LoadPaymentTypes();
            }

            // UserProfile is fetched only when it is not set yet, and later calls keep the
            // existing one.
            if (UserProfile == null)
            {
                UserProfile = _profileManager.GetActiveProfile();
            }

            // Index 0 is the placeholder entry with id -1 and zero hits, and the routes follow
            // ordered by name with their hit counts.
            var aux = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue, 0)
            };
            // Routes gets a fresh list on every call, so repeated activation does not duplicate
            // items.
            Routes = new List<Route>();
            var repositoryRoutes = _routeRepository.Select(x => !x.IsRemoved && x.IdProfile == CurrentUserId).OrderBy(x => x.Name);

            if (repositoryRoutes != null)
            {
                foreach (Route route in repositoryRoutes)
                {
                    aux.Add(new ExtendedPickerModel(route.Id, route.Name, route.Hits));
                    Routes.Add(route);
                }

                RoutesStr = aux;
                // RoutesStr and HasRoutes are updated only when the repository returns a sequence;
                // a null result keeps their previous values.
                HasRoutes = Routes != null && Routes.Any();
            }

            var aux2 = new ObservableCollection<ExtendedPickerModel>
            {
                new ExtendedPickerModel(-1, NoSelectedValue, 0)
            };
            MileageGroups = new List<MileageGroup>();

            // Mileage groups are built the same way and ordered by name after the null check.
            IEnumerable<MileageGroup> repositoryMileageGroups = _mileageGroupRepository.Select(x => !x.IsRemoved && x.IdProfile == CurrentUserId);

            if (repositoryMileageGroups != null)
            {
                repositoryMileageGroups = repositoryMileageGroups.OrderBy(x => x.Name);
                foreach (MileageGroup mileageGroup in repositoryMileageGroups)
                {
                    aux2.Add(new ExtendedPickerModel(mileageGroup.Id, mileageGroup.Name, mileageGroup.Hits));
                    MileageGroups.Add(mileageGroup);
                }

                MileageGroupsStr = aux2;
                // This flag drives the required-group check in ValidateMileageExpense and the
                // missing-group message in SetNotificationArea.
                HasMileageGroupsSelectable = MileageGroups != null && MileageGroups.Any();
            }
        }

        /// <summary>
        /// The bin shows only for Returned, Rejected, NewExpense or NotValid expenses, and only
        /// when navigation parameters exist; CanRemove, when given, decides. Example: a Returned
        /// expense with CanRemove false hides the bin, while one with CanRemove null shows it.
        /// </summary>
        protected override bool CanShowBin()
        {
            if ((ExpenseData != null && (ExpenseData.State == ExpenseStateEnum.Returned || ExpenseData.State == ExpenseStateEnum.Rejected
                || ExpenseData.State == ExpenseStateEnum.NewExpense || ExpenseData.State == ExpenseStateEnum.NotValid)) && ExpenseParameters != null)
            {
                if (ExpenseParameters.CanRemove != null)
                {
                    return ExpenseParameters.CanRemove.Value;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the mileage by repository id. If no record is found, ExpenseData is null and
        /// LoadData then creates a new Mileage.
        /// </summary>
        protected override void LoadFromParameters()
        {
            if (ExpenseParameters != null)
            {
                ExpenseData = _mileageManager.GetMileage(ExpenseParameters.RepositoryId);
                ExpenseExternalId = ExpenseData?.ExternalId;
            }
        }

        /// <summary>
        /// Loads payment types
        /// </summary>
        /// <param name="userId"></param>
        protected override void LoadPaymentTypes(int userId = 0)
        {
            // Payment types reconcilable in real time are left out for mileage, in line with
            // NeedToLoadRealTimePaymentTypes returning false.
            var paymentTypes = _paymentTypeManager.GetPaymentTypesWithoutRealTimeReconcilableTypesByUserId(userId, true);
            CleanPaymentTypes(paymentTypes, true);
        }

        protected override bool NeedToLoadRealTimePaymentTypes()
        {
            return false;
        }

        #region Category and Subcategory logic

        /// <summary>
        /// Outside review, a km category on the profile limits the picker. If that category is
        /// among the user's categories, only what GetDefaultProfileCategoryToShow returns is
        /// offered; otherwise nothing is. In the other case, per-diem-only, self-limited and
        /// fixed-amount categories (Ammount not 0) are removed before AddPendingParentCategories
        /// builds the list. The selection is marked empty afterwards in every case.
        /// </summary>
        protected override void CleanCategories(IEnumerable<Category> userParentCategories)
        {
            Categories = new List<Category>();

            if (userParentCategories != null)
            {
                IEnumerable<Category> userCategories;
                var isReview = (ExpenseParameters != null && ExpenseParameters.IsReview.GetValueOrDefault());
                var allUserCategories = GetAllUserCategories(isReview);

                if (!isReview && (UserProfile?.CategoryKmId != 0))
                {
                    userCategories = !allUserCategories.Any(dc => dc.Id == UserProfile.CategoryKmId) ? Enumerable.Empty<Category>() : GetDefaultProfileCategoryToShow(allUserCategories, UserProfile.CategoryKmId);
                }
                else
                {
                    userParentCategories = userParentCategories.Where(i => !i.OnlyPerDiem && i.Ammount == 0 && !i.SelfLimited);
                    allUserCategories = allUserCategories.Where(i => !i.OnlyPerDiem && i.Ammount == 0 && !i.SelfLimited);
                    userCategories = AddPendingParentCategories(allUserCategories, userParentCategories, userParentCategories).ToList();
                }

                FillCategoriesPicker(userCategories);
            }

            IsEmptySelectedCategory = true;
        }

        /// <summary>
        /// Needs a selected parent category. If the profile's km category is a child of that
        /// parent, only that subcategory is offered; otherwise GetSubCategories filters the
        /// children. HasSubCategories is false whenever no parent is selected.
        /// </summary>
        protected override void CleanSubCategories(IEnumerable<Category> userSubCategories)
        {
            SubCategories = new List<Category>();

            if (userSubCategories != null && SelectedCategory != null)
            {
                IEnumerable<Category> filteredSubCategories = Enumerable.Empty<Category>();

                //If the user comes from an profile, check if in the list there is a category with id = Profile.CategoryId. If so, show only this one always
                if (UserProfile?.CategoryKmId != 0 && userSubCategories.Any(dc => dc.Id == UserProfile.CategoryKmId && dc.IdParentCategory == SelectedCategory.Id))
                {
                    var defaultSubcategory = userSubCategories.First(dc => dc.Id == UserProfile.CategoryKmId);
                    filteredSubCategories = filteredSubCategories.Concat(new[] { defaultSubcategory });
                }
                else
                {
                    filteredSubCategories = GetSubCategories(userSubCategories, SelectedCategory.Id).ToList(); ;
                }

                FillSubCategoriesPicker(filteredSubCategories);
            }

            HasSubCategories = SelectedCategory != null && SubCategories.Any();
        }

        /// <summary>
        /// Mileage subcategories exclude self-limited, fixed-amount and per-diem-only ones and must
        /// belong to the given parent.
        /// </summary>
        protected override IEnumerable<Category> GetSubCategories(IEnumerable<Category> categories, int selectedCategoryId)
        {
            return categories.Where(x => !x.SelfLimited && x.Ammount == 0 && !x.OnlyPerDiem && x.IdParentCategory ==
            selectedCategoryId);
        }

        #endregion

        /// <summary>
        /// Builds a new list in a fixed order: status (pending or validating), alerts, rejection
        /// from a report, synchronization status and the extra info bar from the parameters. The
        /// list is published at the end. Pending and Validating cannot both appear because they
        /// test the same State.
        /// </summary>
        private void SetNotificationArea()
        {
            _notificationAreaElements = new List<NotificationAreaElement>();
            if (ExpenseData.State == ExpenseStateEnum.Pending)
            {
                _notificationAreaElements.Add(
                    new NotificationAreaElement()
                    {
                        NotificationType = NotificationAreaType.Pending
                    });
            }
            if (ExpenseData.State == ExpenseStateEnum.Validating)
            {
                _notificationAreaElements.Add(
                    new NotificationAreaElement()
                    {
                        NotificationType = NotificationAreaType.Validating
                    });
            }

            if (ExpenseData.HasAlerts)
            {
                // Each alert of the expense is passed through FillList into the element's
                // information list.
                _notificationAreaElements.Add(
                    new NotificationAreaElement()
                    {
                        Title = LiteralsHelper.GetLiteral("NotificationArea_ExpenseWithAlerts"), 
                        InformationList = FillList(ExpenseData.Alerts.ToList()), 
                        NotificationType = NotificationAreaType.ExpenseAlert
                    });
            }

            if ((ExpenseData as Mileage).RejectedFromReport)
            {
                _notificationAreaElements.Add(
                    new NotificationAreaElement()
                    {
                        NotificationType = NotificationAreaType.RejectedExpense
                    });
            }

            // Upload/add error
            if (ExpenseData.SyncState == SynchronizationState.AddError || ExpenseData.SyncState == SynchronizationState.UploadError)
            {
                // When the failure matches the missing-group case (groups active on the profile,
                // no default group and none to choose), the element carries that explanation as
                // its title. Otherwise, tapping the element calls ShowMessage.
                if (UserProfile.GroupKmActive && UserProfile.GroupKmId <= 0 && !HasMileageGroupsSelectable)
                {
                    _notificationAreaElements.Add(
                        new NotificationAreaElement()
                        {
                            NotificationType = NotificationAreaType.SyncExpenseAddOrUploadFailed,
                            Title = LiteralsHelper.GetLiteral("MileageExpensePage_errorUserWithoutKMGroup")
                        });
                }
                else
                {
                    _notificationAreaElements.Add(
                        new NotificationAreaElement()
                        {
                            NotificationType = NotificationAreaType.SyncExpenseAddOrUploadFailed,
                            TapActionCommand = new Command((obj) => { ShowMessage(); })
                        });
                }
            }
            // Synchronized
            else if (ExpenseData.SyncState != SynchronizationState.Synchronized)
            {
                // Any state other than Synchronized, once the error states are excluded, shows the
                // pending-synchronization element.
                _notificationAreaElements.Add(
                    new NotificationAreaElement()
                    {
                        NotificationType = NotificationAreaType.PendingSynchronization
                    });
            }

            // The extra info bar reuses the Pending type with the title passed by navigation.
            if(!string.IsNullOrEmpty(ExpenseParameters?.ExtraInfoBar))
            {
                _notificationAreaElements.Add(
                    new NotificationAreaElement()
                    {
                        NotificationType = NotificationAreaType.Pending,
                        Title = ExpenseParameters.ExtraInfoBar
                    });
            }

            // Assigning through the property publishes the list and raises the change.
            NotificationAreaElements = _notificationAreaElements;
        }

        /// <summary>
        /// Adds a new mileage expense with the data introduced in the form
        /// </summary>
        /// <returns></returns>
        public async Task AddMileageExpense()
        {
            // Validation runs before the save guard, so a failed validation still lets the user
            // save later.
            if (!ValidateMileageExpense())
            {
                return;
            }
            if (!CanSaveExpense)
            {
                return;
            }

            // Blocks repeated taps while saving; saving is enabled again on the next OnActivated.
            CanSaveExpense = false;

            // Fill the data 
            decimal ammont;
            string ammontStr = GetAmmount();
            // Keeps an optional minus, digits, one optional separator and more digits, and drops
            // the rest; for example "12.5 km" gives "12.5".
            Regex reg = new Regex(@"(^-?\d*[\.|,]?\d*).*$");
            //Se eliminan los caracteres en blanco después del numero para evitar errores en el parseo de decimales
            ammontStr = reg.Match(ammontStr).Groups[1].Value;

            // MinValue stands for no date and is stored as null.
            ExpenseData.Date = Date == DateTime.MinValue ? null : new DateTime?(Date);
            // Dots become commas and the text is parsed with es-ES, whose decimal separator is the
            // comma, so "12.5" becomes "12,5" and then 12.5. Text that cannot be parsed stores 0.
            if (decimal.TryParse(ammontStr.Replace(".", ","), NumberStyles.Number, new CultureInfo("es-ES"), out ammont))
            {
                ExpenseData.Ammount = ammont;
            }
            else
            {
                ExpenseData.Ammount = new decimal();
            }

            // Every save resets the state to NewExpense.
            ExpenseData.State = ExpenseStateEnum.NewExpense;
            ExpenseData.CategoryId = GetSelectedCategoryId();
            ExpenseData.Category = GetSelectedCategoryStr();
            int? selectedReportId = GetSelectedReportId();

            // MoveExpenseToOtherReport returns the destination report. When that report is
            // synchronized as read-only, ReportId keeps its previous value.
            var destinationReport = MoveExpenseToOtherReport(selectedReportId);

            if (destinationReport.SyncState != SynchronizationState.ReadOnlySynchronized)
            {
                ExpenseData.ReportId = selectedReportId;
            }

            // Dynamic field values are rebuilt from the field view models for the expense's
            // ExternalId.
            ExpenseData.DynamicFieldValues = _dynamicFieldViewModelManager.GetDynamicFieldValues(ExpenseData.ExternalId, DynamicFields);

            ExpenseData.PaymentType = GetSelectedPaymentTypeStr();
            ExpenseData.PaymentTypeId = GetSelectedPaymentTypeId();
            ExpenseData.ProjectId = GetSelectedProjectId();
            ExpenseData.IsRepayable = GetIsRepayable();

            // A seed is set only for an expense that has never been synchronized (no ExternalId);
            // it comes from the expense's own hash and is null otherwise.
            ExpenseData.Seed = ExpenseData.ExternalId == null ? ExpenseData.GetDTOUniqueHash() : null;

            _mileageManager.SaveMileage(ExpenseData as Mileage);

            //Avisamos a la informe para que se muestre
            if (ExpenseData.ReportId.HasValue && ExpenseData.ReportId.Value != 0)
            {
                ShowClockReport(ExpenseData.ReportId.Value);
            }

            await PopAsync();
        }

        protected override async Task DeleteExpense()
        {
            // Continues only after confirmation. An expense attached to a report is not deleted:
            // ShowClockReport is given the report, ReportId is cleared and the expense is saved.
            // An expense with no report, or with report id 0, is deleted. Both paths then leave
            // the page.
            if (await ConfirmDeleteExpense())
            {
                //Si el gasto era de un informe se lo mandamos junto con los gastos pendientes
                if (ExpenseData.ReportId != null && ExpenseData.ReportId.Value != 0)
                {
                    ShowClockReport(ExpenseData.ReportId.Value);

                    ExpenseData.ReportId = null;
                    _mileageManager.SaveMileage(ExpenseData as Mileage);
                }
                else
                {
                    _mileageManager.DeleteMileage(ExpenseData as Mileage);
                }

                await PopAsync();
            }
        }
        
        public async Task OpenGoogleMapsAsync()
        {
            // Offline, only an information toast is shown and no page is opened.
            if (_connectivityManager.IsNetworkAvailable)
            {
                // The current Mileage instance is passed to the map page as its parameter.
                await Navigation.PushAsync<GoogleMapsViewModel, Mileage>(ExpenseData as Mileage);
            }
            else
            {
                Toast(LiteralsHelper.GetLiteral("MileageExpensePage_ConnectionRequired"), ToastNotificationType.Information, null, null, 4);
            }
        }

        public async Task DeleteDistance()
        {
            // The route selection is cleared first, which unlocks the amount. The itinerary, map
            // and amount are then reset and the distance fields of the screen are restored.
            SelectedRouteStr = "";
            (ExpenseData as Mileage).RouteId = null;
            (ExpenseData as Mileage).MileageItinerary = null;
            (ExpenseData as Mileage).MapUrl = null;
            (ExpenseData as Mileage).Date = Date;
            // The amount is reset to zero and shown below as 0.00, using the profile culture's
            // separator.
            ExpenseData.Ammount = new decimal();
            OnPropertyChanged("DeleteDistance");
            //Reinicio los valores
            AmmountStr = ExpenseData.Ammount.GetValueOrDefault(0).ToString("0.00", _profileManager.GetCultureInfo());
            IsAmmountEditable = true;
            MapVisible = true;
            RemoveDistanceVisible = false;
            MapLabel = LiteralsHelper.GetLiteral("MileageMapPage_Map");
        }

        public async Task DuplicateExpense()
        {
            // After confirmation, the shown expense object itself is made to look new (Id 0, no
            // ExternalId, the current UTC time, no report). Its child collections are replaced
            // with copies and it is saved. Every value kept beforehand is then written back, so
            // the screen keeps showing the source expense.
            var canDuplicateExpense = await ShowNotification(LiteralsHelper.GetLiteral("ExpensePage_DuplicateExpenseModalTitle"), LiteralsHelper.GetLiteral("ExpensePage_DuplicateExpenseModalDescription"),
                LiteralsHelper.GetLiteral("CommonMobileApp_Duplicate"), LiteralsHelper.GetLiteral("CommonMobileApp_Cancel"));

            if (canDuplicateExpense)
            {
                // This is the same object as ExpenseData, not a copy. The ids, date, report and
                // child collections are kept here and restored on the shown expense afterwards.
                var duplicatedExpenseData = ExpenseData;
                var originalId = ExpenseData.Id;
                var originalExternalId = ExpenseData.ExternalId;
                var originalDate = ExpenseData.Date;
                var originalReportId = ExpenseData.ReportId;
                var originalDynamicFieldValues = ExpenseData.DynamicFieldValues;
                var originalAttachedImages = ExpenseData.AttachedImages;
                var originalCustomVATRateAmounts = ExpenseData.CustomVATRateAmounts;
                var originalItinerary = (ExpenseData as Mileage).MileageItinerary;
                var originalMapUrl = (ExpenseData as Mileage).MapUrl;
                duplicatedExpenseData.Id = 0;
                duplicatedExpenseData.ExternalId = null;
                // The copy is dated with DateTime.UtcNow, not with the source date.
                duplicatedExpenseData.Date = DateTime.UtcNow;
                duplicatedExpenseData.ReportId = null;

                // Each helper replaces a non-empty collection with new objects that hold only the
                // fields it lists.
                DuplicateDynamicFieldValues(duplicatedExpenseData);
                DuplicateAttachedImages(duplicatedExpenseData);
                DuplicateCustomVATRateAmounts(duplicatedExpenseData);

                // An itinerary needs a new map URL from the maps service. Without one, the copy is
                // not saved and a network toast is shown. A mileage without an itinerary is saved
                // directly.
                if (await DuplicateMileageItinerary(duplicatedExpenseData))
                {
                    _mileageManager.SaveMileage(duplicatedExpenseData as Mileage);

                    if (duplicatedExpenseData.ReportId != null)
                    {
                        ShowClockReport((int)duplicatedExpenseData.ReportId);
                    }

                    Toast(LiteralsHelper.GetLiteral("MileageExpensePage_DuplicationSucceeded"), ToastNotificationType.Information, null, null, 4);
                }
                else
                {
                    Toast(LiteralsHelper.GetLiteral("CommonResources_CheckNetwork"), ToastNotificationType.Information);
                }

                // The restore runs whether or not the save happened, so ExpenseData again matches
                // the source expense.
                ExpenseData.Id = originalId;
                ExpenseData.ExternalId = originalExternalId;
                ExpenseData.Date = originalDate;
                ExpenseData.ReportId = originalReportId;
                ExpenseData.DynamicFieldValues = originalDynamicFieldValues;
                ExpenseData.AttachedImages = originalAttachedImages;
                ExpenseData.CustomVATRateAmounts = originalCustomVATRateAmounts;
                (ExpenseData as Mileage).MileageItinerary = originalItinerary;
                (ExpenseData as Mileage).MapUrl = originalMapUrl;
            }
        }

        /// <summary>
        /// Copies the type, field id, value, code value and detail of each value into new objects;
        /// a null or empty list is left as it is.
        /// </summary>
        private void DuplicateDynamicFieldValues(SummarizedExpense duplicatedExpenseData)
        {
            if (duplicatedExpenseData.DynamicFieldValues != null && duplicatedExpenseData.DynamicFieldValues.Any())
            {
                var duplicatedDynamicFields = new List<DynamicFieldValue>();
                foreach (var dynamicFieldValue in duplicatedExpenseData.DynamicFieldValues)
                {
                    duplicatedDynamicFields.Add(new DynamicFieldValue()
                    {
                        Type = dynamicFieldValue.Type,
                        DynamicFieldId = dynamicFieldValue.DynamicFieldId,
                        Value = dynamicFieldValue.Value,
                        CodeValue = dynamicFieldValue.CodeValue,
                        Detail = dynamicFieldValue.Detail
                    }); ;
                }

                duplicatedExpenseData.DynamicFieldValues = duplicatedDynamicFields;
            }
        }

        /// <summary>
        /// The new image entries keep the source ExternalId and ImagePath.
        /// </summary>
        private void DuplicateAttachedImages(SummarizedExpense duplicatedExpenseData)
        {
            if (duplicatedExpenseData.AttachedImages != null && duplicatedExpenseData.AttachedImages.Any())
            {
                var duplicatedAttachedImages = new List<AttachedImage>();
                foreach (var attachedImage in duplicatedExpenseData.AttachedImages)
                {
                    duplicatedAttachedImages.Add(new AttachedImage()
                    {
                        ExternalId = attachedImage.ExternalId,
                        ImagePath = attachedImage.ImagePath
                    }); ;
                }
                duplicatedExpenseData.AttachedImages = duplicatedAttachedImages;
            }
        }

        /// <summary>
        /// Copies the rate id and amount of each custom VAT amount.
        /// </summary>
        private void DuplicateCustomVATRateAmounts(SummarizedExpense duplicatedExpenseData)
        {
            if (duplicatedExpenseData.CustomVATRateAmounts != null && duplicatedExpenseData.CustomVATRateAmounts.Any())
            {
                var duplicatedCustomVATRateAmounts = new List<CustomVATRateAmount>();
                foreach (var customVATRateAmount in duplicatedExpenseData.CustomVATRateAmounts)
                {
                    duplicatedCustomVATRateAmounts.Add(new CustomVATRateAmount()
                    {
                        CustomVATRateId = customVATRateAmount.CustomVATRateId,
                        Amount = customVATRateAmount.Amount
                    });
                }
                duplicatedExpenseData.CustomVATRateAmounts = duplicatedCustomVATRateAmounts;
            }
        }

        /// <summary>
        /// Returns true when there is no itinerary. Otherwise it copies each stop's location and
        /// order, asks GetMapUrl for a map over the locations in list order, and returns false when
        /// no URL comes back, as when the route request throws.
        /// </summary>
        private async Task<bool> DuplicateMileageItinerary(SummarizedExpense duplicatedExpenseData)
        {
            if ((duplicatedExpenseData as Mileage).MileageItinerary != null && (duplicatedExpenseData as Mileage).MileageItinerary.Any())
            {
                var mileageItineraries = new List<MileageItinerary>();
                foreach (var milegeItinerary in (duplicatedExpenseData as Mileage).MileageItinerary)
                {
                    mileageItineraries.Add(new MileageItinerary()
                    {
                        Location = milegeItinerary.Location,
                        Order = milegeItinerary.Order
                    });
                }
                (duplicatedExpenseData as Mileage).MileageItinerary = mileageItineraries;
                (duplicatedExpenseData as Mileage).MapUrl = await GetMapUrl((duplicatedExpenseData as Mileage).MileageItinerary.Select(x => x.Location).ToList());

                return !string.IsNullOrWhiteSpace((duplicatedExpenseData as Mileage).MapUrl);
            }
            return true;
        }

        /// <summary>
        /// Acts only while a route or a map locks the amount, and the message names which of the
        /// two does. If the user agrees, the amount is unlocked and DeleteDistance clears the
        /// route, itinerary and amount. FocusAmmountEvent fires only when the tap came from an
        /// ExtendedEntry.
        /// </summary>
        public async Task DistanceTapped(object sender)
        {
            if (!IsAmmountEditable)
            {
                var changeDistance = (ExpenseData as Mileage).RouteId.HasValue ? LiteralsHelper.GetLiteral("MileageExpensePage_ChangeDistanceManuallyRoute") : LiteralsHelper.GetLiteral("MileageExpensePage_ChangeDistanceManuallyMap");

                var canChangeManually = await ShowNotification(null, changeDistance, LiteralsHelper.GetLiteral("CommonMobileApp_Modify"), LiteralsHelper.GetLiteral("CommonMobileApp_Cancel"));
                if (canChangeManually)
                {
                    IsAmmountEditable = true;
                    await DeleteDistance();
                    if (sender is ExtendedEntry)
                    {
                        FocusAmmountEvent?.Invoke();
                    }
                }
            }
        }

        #region Validations

        /// <summary>
        /// Returns true when the expense may be saved; the local valid is set to true whenever a
        /// problem is found, and the method returns its negation. Report period, negative distance,
        /// invalid dynamic fields and the missing-group case return false at once with their own
        /// toast, except the period check, which shows none. The required-field checks all run, so
        /// every empty field gets flagged, and one shared toast follows.
        /// </summary>
        private bool ValidateMileageExpense()
        {
            var valid = false;
            ResetValidationVariables();

            // With a report chosen, the date must fit its periods.
            if (SelectedReport != null && !CanSetDateByReportPeriods(Date))
            {
                return false;
            }

            decimal distance;
            // Text that fails to parse is not an error here; only a parsed value below zero is.
            // Example: "-5" flags the distance field and stops validation.
            if (decimal.TryParse(GetAmmount(), NumberStyles.Number, new CultureInfo("es-ES"), out distance) && distance < 0)
            {
                Toast(LiteralsHelper.GetLiteral("MileageExpensePage_ErrorNegativeDistance"), ToastNotificationType.Information);

                valid = DistanceEmptyRequired = true;
                return false;
            }

            if (HasInvalidDynamicFieldValues())
            {
                Toast(LiteralsHelper.GetLiteral("ManualExpensePage_InvalidDynamicFields"), ToastNotificationType.Information);
                return false;
            }

            // Groups are enabled on the profile, but there is no default group and none to select,
            // so a mileage cannot be filed.
            if (UserProfile.GroupKmActive && !HasMileageGroupsSelectable && UserProfile.GroupKmId <= 0)
            {
                Toast(LiteralsHelper.GetLiteral("MileageExpensePage_errorUserWithoutKMGroup"), ToastNotificationType.Information);
                return false;
            }

            if (HasMileageGroupsSelectable)
            {
                // With groups available, a null or negative MileageGroupId counts as missing.
                if ((ExpenseData as Mileage).MileageGroupId == null || (ExpenseData as Mileage).MileageGroupId < 0)
                {
                    valid = MileageGroupEmptyRequired = true;
                }
            }
            if (UserProfile.PaymentTypeRequired && IsEmptyPaymentMehtod)
            {
                valid = PaymentTypeEmptyRequired = true;
            }

            //If required, it fails if no category selected
            if (UserProfile.CategoryRequired && IsEmptySelectedCategory)
            {
                valid = CategoryEmptyRequired = true;
            }

            //If required, it fails if no SubCategory selected
            if (UserProfile.CategoryRequired && HasSubCategories && IsEmptySelectedSubCategory)
            {
                valid = SubCategoryEmptyRequired = true;
            }

            if (UserProfile.ProjectRequired && IsEmptyProject)
            {
                valid = ProjectEmptyRequired = true;
            }

            if (UserProfile.NotesRequired && string.IsNullOrEmpty(ExpenseData.Notes))
            {
                valid = NotesEmptyRequired = true;
            }

            // The three dynamic field checks only set the shared flag, so they add the common
            // toast but set no named field flag here.
            if (_dynamicFieldViewModelManager.HasEmptyRequiredDynamicFieldValues(DynamicFields))
            {
                valid = true;
            }

            if (_dynamicFieldViewModelManager.HasEmptyRequiredDetailDynamicFieldValues(DynamicFields))
            {
                valid = true;
            }

            var nestedCustomFieldViewModels = DynamicFields.OfType<NestedCustomFieldViewModel>();
            if(!_dynamicFieldViewModelManager.IsValidPath(nestedCustomFieldViewModels))
            {
                valid = true;
            }

            if (valid)
            {
                Toast(LiteralsHelper.GetLiteral("ManualExpensePage_RequiredEmptyFields"), ToastNotificationType.Information);
            }

            return !valid;
        }

        #endregion

        #region Google Maps

        /// <summary>
        /// The list must not be empty. When the first and last stops are equal, the last one is
        /// dropped, so A, B, A is sent as A, B. Any exception from the route request yields null.
        /// Otherwise the URL is built from the centre of the route bounds and the overview
        /// polyline.
        /// </summary>
        private async Task<string> GetMapUrl(List<string> places)
        {
            if (places.First() == places.Last())
            {
                places.RemoveAt(places.Count - 1);
            }

            GoogleRoute googleRoute;
            try
            {
                googleRoute = await _googleMapsService.GetRoute(places);
            }
            catch (Exception)
            {
                return null;
            }

            var center = GoogleMapsHelper.GetBoundsCenter(googleRoute.Bounds.NorthEast, googleRoute.Bounds.SouthWest);
            return GoogleMapsHelper.GetMapUrl(center, googleRoute.OverviewPolyline.Points);
        }

        #endregion
        #endregion
    }
}
