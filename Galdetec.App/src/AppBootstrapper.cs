/*
 * Configures the app's Autofac container by overriding three hooks of Bootstrapper, each of which
 * calls its base version first and then adds its own work. RegisterViewModels pairs page types
 * with their view-model types and exposes the collected pairs as IRegisteredViews.
 * RegisterAppServices registers repositories, trackers, HTTP services, synchronizers, mappers and
 * managers, most of them as single shared instances. ExecutePreStartupActions works on the built
 * container: it initialises the database configurator and then, on the first launch after install
 * with no logged profile, clears the stored user. Because each override calls its base first, a
 * service registered in both places resolves to the registration made here, since Autofac resolves
 * the latest registration for a service.
 */
using System.Collections.Generic;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using AutoMapper.Contrib.Autofac.DependencyInjection;
using Galdetec.App.Components;
using Galdetec.App.Core.Backgrounding;
using Galdetec.App.Core.Infrastructure;
using Galdetec.App.Core.Infrastructure.Ioc;
using Galdetec.App.Core.Managers;
using Galdetec.App.Core.Migrations;
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Core.Views;
using Galdetec.App.Data;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.Data.Repositories.Masters;
using Galdetec.App.Helpers;
using Galdetec.App.Interfaces;
using Galdetec.App.Managers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Pages;
using Galdetec.App.Pages.PerDiem;
using Galdetec.App.Services;
using Galdetec.App.Services.Interfaces;
using Galdetec.App.Synchronizers;
using Galdetec.App.Synchronizers.Masters;
using Galdetec.App.ViewModels;
using Galdetec.App.ViewModels.DynamicFields;
using Galdetec.App.ViewModels.PerDiem;
using Galdetec.App.Views;
using Galdetec.Service.Http;
using Galdetec.Service.Http.Interfaces;
using IStartable = Galdetec.App.Core.Infrastructure.Ioc.IStartable;

namespace Galdetec.App
{
    /// <summary>
    /// Holds no state of its own. Everything it configures lives in the ContainerBuilder or
    /// container passed to its overrides, apart from the RegisteredViews object captured in
    /// RegisterViewModels.
    /// </summary>
    public class AppBootstrapper : Bootstrapper
    {
        /// <summary>
        /// Builds the page-to-view-model map. One RegisteredViews object is handed to the
        /// ViewRegistry together with the builder. After every pair is added, that same object is
        /// registered as IRegisteredViews, so whatever reads that interface sees the object the
        /// registry was filled through.
        /// </summary>
        protected override void RegisterViewModels(Autofac.ContainerBuilder builder)
        {
            base.RegisterViewModels(builder);

            // A new RegisteredViews is created on each call of this method and is kept alive by
            // the lambda at the end of the method.
            var registeredViews = new RegisteredViews();

            //Register The PAges With ViewModels
            var registry = new ViewRegistry(registeredViews, builder);
            // Pairing follows the type arguments, not the names. LoadingPage is paired with
            // PickExpenseViewModel, and further down UserDelegationPage goes with
            // UserImpersonationViewModel and RootedDevicePage with RootedeDeviceViewModel.
            // Changing either argument changes which view model that page gets.
            registry.Register<LoadingPage, PickExpenseViewModel>();
            registry.Register<CustomCameraPage, CustomCameraViewModel>();
            registry.Register<IdentityLoginPage, IdentityLoginViewModel>();
            registry.Register<ConfigurationPage, ConfigurationViewModel>();
            registry.Register<MileageExpensePage, MileageExpenseViewModel>();
            registry.Register<ExpensePage, ExpenseViewModel>();
            registry.Register<SavedExpensesPage, SavedExpensesViewModel>();
            registry.Register<MenuPage, MenuViewModel>();
            registry.Register<AttachmentsPage, AttachmentsViewModel>();
            registry.Register<FirstSynchronizationPage, FirstSynchronizationViewModel>();
            registry.Register<SavedReportPage, SavedReportViewModel>();
            registry.Register<SavedAdvancePage, SavedAdvanceViewModel>();
            registry.Register<TableRowsDynamicFieldPage, TableRowsDynamicFieldViewModel>();
            registry.Register<CombinedRowsDynamicFieldPage, CombinedRowsDynamicFieldViewModel>();
            registry.Register<AutoCompleteListPage, AutoCompleteListViewModel>();
            registry.Register<AutoCompletePage, AutoCompleteViewModel>();
            registry.Register<ShowImagePage, ShowImageViewModel>();
            registry.Register<NewReportPage, NewReportViewModel>();
            registry.Register<NewAdvancePage, NewAdvanceViewModel>();
            registry.Register<ReportPage, ReportViewModel>();
            registry.Register<ReportToReviewPage, ReportToReviewViewModel>();
            registry.Register<ReportDetailPage, ReportDetailViewModel>();
            registry.Register<ApprovedReportPage, ApprovedReportViewModel>();
            registry.Register<AddExpensesToReportPage, AddExpensesToReportViewModel>();
            registry.Register<AdvanceResumePage, AdvanceResumeViewModel>();
            registry.Register<FirstActivityPage, FirstActivityViewModel>();
            registry.Register<NotificationsPage, NotificationsViewModel>();
            registry.Register<NotificationsArchivedPage, NotificationsArchivedViewModel>();
            registry.Register<NotificationDetailPage, NotificationDetailViewModel>();
            registry.Register<NotificationArchivedDetailPage, NotificationArchivedDetailViewModel>();
            registry.Register<UserDelegationPage, UserImpersonationViewModel>();
            registry.Register<SelectExpenseToConciliePage, SelectExpenseToConcilieViewModel>();
            registry.Register<ExpenseFiltersPage, ExpenseFiltersViewModel>();
            registry.Register<EditReportPage, EditReportViewModel>();
            registry.Register<OverlapedReportsPage, OverlapedReportsViewModel>();
            registry.Register<CustomVatPage, CustomVatViewModel>();
            registry.Register<MaintenancePage, MaintenanceViewModel>();
            registry.Register<TestModalsPage, TestModalsViewModel>();
            registry.Register<EndUserLicenseAgreementPage, EndUserLicenseAgreementViewModel>();
            registry.Register<AdvanceDetailPage, AdvanceDetailViewModel>();
            registry.Register<DetailsListPage, DetailsListViewModel>();
            registry.Register<GoogleMapsPage, GoogleMapsViewModel>();
            registry.Register<MergeBankMovementWithExpensePage, MergeBankMovementWithExpenseViewModel>();
            registry.Register<MergeExpenseWithBankMovementsPage, MergeExpenseWithBankMovementsViewModel>();
            registry.Register<InformativeExpenseListPage, InformativeExpenseListViewModel>();
            registry.Register<PerDiemWizardPage, PerDiemWizardViewModel>();
            registry.Register<CustomCompanyInternalInformationPage, CustomCompanyInternalInformationViewModel>();
            registry.Register<RootedDevicePage, RootedeDeviceViewModel>();
            registry.Register<DelegationPage, DelegationViewModel>();

            // The lambda closes over the local object, so every resolve of IRegisteredViews
            // returns this same instance even though no lifetime is set. It holds every pair added
            // above.
            builder.Register<IRegisteredViews>(c => registeredViews);
        }

        /// <summary>
        /// Registers everything beyond the views. SingleInstance registrations give one object that
        /// lives as long as the container and is shared by every consumer. Registrations without a
        /// lifetime create a new object on each resolve: the open generic repository, the database
        /// migrator, the dynamic field view factory, the two nested custom field repositories, the
        /// HTTP service and the conciliation manager.
        /// </summary>
        protected override void RegisterAppServices(Autofac.ContainerBuilder builder)
        {
            base.RegisterAppServices(builder);
            // Open generic registration: a request for IRepository<A, B> with any pair of type
            // arguments is closed to Repository<A, B> at resolve time, and a new one is made each
            // time.
            builder.RegisterGeneric(typeof(Repository<,>))
                   .As(typeof(IRepository<,>));

            // This configurator is resolved and initialised in ExecutePreStartupActions, before
            // the first-launch clean-up runs.
            builder.RegisterType<GaldetecDbMigrationsConfigurator>().As<IGaldetecDbConfigurator>();
            builder.RegisterType<ImageHandler>().As<IImageHandler>();

            // IStartable here is the app's own interface, taken from the alias at the top. Without
            // the alias, the Autofac using would make the name ambiguous with Autofac's interface
            // of the same name. Each tracker is one SingleInstance registration exposed under both
            // its own interface and IStartable, so resolving either service, or the IStartable
            // collection, yields the same object.
            builder.RegisterType<TicketStateTracker>().As<ITicketStateTracker>().As<IStartable>().SingleInstance();
            builder.RegisterType<ReportTracker>().As<IReportTracker>().As<IStartable>().SingleInstance();
            builder.RegisterType<ReportsToReviewTracker>().As<IReportsToReviewTracker>().As<IStartable>().SingleInstance();
            builder.RegisterType<ApprovedReportTracker>().As<IApprovedReportTracker>().As<IStartable>().SingleInstance();
            builder.RegisterType<MasterTracker>().As<IMasterTracker>().As<IStartable>().SingleInstance();
            builder.RegisterType<MaintenanceTracker>().As<IMaintenanceTracker>().As<IStartable>().SingleInstance();
            builder.RegisterType<NotificationTracker>().As<INotificationTracker>().As<IStartable>().SingleInstance();
            builder.RegisterType<AdvanceTracker>().As<IAdvanceTracker>().As<IStartable>().SingleInstance();
            // Like the trackers, this manager is also exposed as IStartable. Its baseUrl
            // constructor parameter is bound by name to the value returned by Constants.Server; if
            // that parameter were renamed, the value would no longer reach it.
            builder.RegisterType<ImageUploadManager>().As<IImageUploadManager>().As<IStartable>().SingleInstance().WithParameter("baseUrl", Constants.Server("https://mobileapi.example/"));
            // The view factory is created anew on each resolve, while the view-model factory below
            // it is shared.
            builder.RegisterType<DynamicFieldViewFactory>().As<IDynamicFieldViewFactory>();
            builder.RegisterType<DynamicFieldViewModelFactory>().As<IDynamicFieldViewModelFactory>().SingleInstance();
            builder.RegisterType<UserSynchronizedManager>().As<IUserSynchronizedManager>().SingleInstance();

            //SQLite
            builder.RegisterType<SQLiteDatabase>().As<ISQLiteDatabase>().SingleInstance();
            builder.RegisterType<MigrationsProvider>().As<IMigrationsProvider>().SingleInstance();
            builder.RegisterType<MigrationsInvoker>().As<IMigrationsInvoker>().SingleInstance();
            // This is a delegate registration with no lifetime. The lambda runs, and reads
            // DatabasePath, on every resolve of IDatabaseMigrator. The remaining constructor
            // arguments come from the container, so the singleton database, migrations provider
            // and migrations invoker are shared across every migrator built here.
            builder.Register<IDatabaseMigrator>(c =>
            {
                // ISqlite is resolved at the moment the migrator is built, so the path is whatever
                // that service reports at that time.
                var sqlService = c.Resolve<ISqlite>();
                var databasePath = sqlService.DatabasePath;
                // DatabaseMigrator is constructed by hand here rather than by Autofac's
                // constructor selection. The argument order must therefore match its constructor
                // exactly.
                return new DatabaseMigrator(databasePath, c.Resolve<ISQLiteDatabase>(), c.Resolve<IVersionManager>(), c.Resolve<IMigrationsProvider>(), c.Resolve<IMigrationsInvoker>());
            });
            
            //Repositories
            builder.RegisterType<ProfileRepository>().As<IProfileRepository>().SingleInstance();
            // These repositories are single instances, so each one, and anything it holds, lives
            // as long as the container.
            builder.RegisterType<ExpenseRepository>().As<IExpenseRepository>().SingleInstance();

            builder.RegisterType<ReportRepository>().As<IReportRepository>().SingleInstance();
            builder.RegisterType<ReportToReviewRepository>().As<IReportToReviewRepository>().SingleInstance();

            builder.RegisterType<MileageExpenseRepository>().As<IMileageExpenseRepository>().SingleInstance();

            builder.RegisterType<CategoryRepository>().As<ICategoryRepository>().SingleInstance();

            builder.RegisterType<CurrencyRepository>().As<ICurrencyRepository>().SingleInstance();
            builder.RegisterType<LanguageRepository>().As<ILanguageRepository>().SingleInstance();
            builder.RegisterType<PaymentTypeRepository>().As<IPaymentTypeRepository>().SingleInstance();
            builder.RegisterType<ProjectRepository>().As<IProjectRepository>().SingleInstance();
            builder.RegisterType<ResourceRepository>().As<IResourceRepository>().SingleInstance();
            builder.RegisterType<RouteRepository>().As<IRouteRepository>().SingleInstance();
            builder.RegisterType<WorkflowRepository>().As<IWorkflowRepository>().SingleInstance();
            builder.RegisterType<MileageGroupRepository>().As<IMileageGroupRepository>().SingleInstance();
            builder.RegisterType<ReportRuleRepository>().As<IReportRuleRepository>().SingleInstance();

            
            builder.RegisterType<ExpenseDynamicFieldRepository>().As<IExpenseDynamicFieldRepository>().SingleInstance();
            builder.RegisterType<ReportDynamicFieldRepository>().As<IReportDynamicFieldRepository>().SingleInstance();
            builder.RegisterType<DynamicFieldCategoryRepository>().As<IDynamicFieldCategoryRepository>().SingleInstance();
            builder.RegisterType<DynamicFieldItemRepository>().As<IDynamicFieldItemRepository>().SingleInstance();
            builder.RegisterType<DynamicFieldRepository>().As<IDynamicFieldRepository>().SingleInstance();
            builder.RegisterType<DynamicFieldRecordRepository>().As<IDynamicFieldRecordRepository>().SingleInstance();
            builder.RegisterType<DynamicFieldValueRepository>().As<IDynamicFieldValueRepository>().SingleInstance();

            builder.RegisterType<AttachedImageRepository>().As<IAttachedImageRepository>().SingleInstance();
            builder.RegisterType<ImageRepository>().As<IImageRepository>().SingleInstance();

            builder.RegisterType<StyleRepository>().As<IStyleRepository>().SingleInstance();
            builder.RegisterType<StylePropertyRepository>().As<IStylePropertyRepository>().SingleInstance();

            builder.RegisterType<AlertRepository>().As<IAlertRepository>().SingleInstance();
            builder.RegisterType<ImpersonatedUserRepository>().As<IImpersonatedUserRepository>().SingleInstance();

            builder.RegisterType<NotificationRepository>().As<INotificationRepository>().SingleInstance();

            builder.RegisterType<UserGroupRepository>().As<IUserGroupRepository>().SingleInstance();

            builder.RegisterType<RecoverReportOptionsRepository>().As<IRecoverReportOptionsRepository>().SingleInstance();

            builder.RegisterType<CustomVATRateRepository>().As<ICustomVATRateRepository>().SingleInstance();
            builder.RegisterType<CustomVATRateCategoryRepository>().As<ICustomVATRateCategoryRepository>().SingleInstance();
            builder.RegisterType<CustomVATRatePeriodRepository>().As<ICustomVATRatePeriodRepository>().SingleInstance();
            builder.RegisterType<CustomVATRateAmountRepository>().As<ICustomVATRateAmountRepository>().SingleInstance();

            builder.RegisterType<UsersToDelegateRepository>().As<IUsersToDelegateRepository>().SingleInstance();
            builder.RegisterType<AdviceElementsRepository>().As<IAdviceElementsRepository>().SingleInstance();

            builder.RegisterType<ExpenseWaitingToBeProcessedLongTimeRepository>().As<IExpenseWaitingToBeProcessedLongTimeRepository>().SingleInstance();

            builder.RegisterType<AdvanceRepository>().As<IAdvanceRepository>().SingleInstance();
            builder.RegisterType<AdvanceForeignExchangeRepository>().As<IAdvanceForeignExchangeRepository>().SingleInstance();
            builder.RegisterType<AdvanceDynamicFieldRepository>().As<IAdvanceDynamicFieldRepository>().SingleInstance();
            builder.RegisterType<ReportLiquidationRepository>().As<IReportLiquidationRepository>().SingleInstance();

            builder.RegisterType<MileageItineraryRepository>().As<IMileageItineraryRepository>().SingleInstance();

            builder.RegisterType<PerDiemPolicyRepository>().As<IPerDiemPolicyRepository>().SingleInstance();
            builder.RegisterType<PerDiemPolicyRuleRepository>().As<IPerDiemPolicyRuleRepository>().SingleInstance();
            builder.RegisterType<PerDiemPolicyDestinationRepostory>().As<IPerDiemPolicyDestinationRepository>().SingleInstance();
            builder.RegisterType<PerDiemPolicyDestinationPeriodRepostory>().As<IPerDiemPolicyDestinationPeriodRepository>().SingleInstance();
            builder.RegisterType<PerDiemPolicyDestinationPeriodItemRepostory>().As<IPerDiemPolicyDestinationPeriodItemRepository>().SingleInstance();

            builder.RegisterType<PerDiemExpenseRepository>().As<IPerDiemExpenseRepository>().SingleInstance();
            builder.RegisterType<PerDiemItemRepository>().As<IPerDiemItemRepository>().SingleInstance();

            builder.RegisterType<ExpenseBankMovementsRepository>().As<IExpenseBankMovementsRepository>().SingleInstance();

            // These two repositories carry no lifetime. Unlike their neighbours, each resolve
            // creates a new one.
            builder.RegisterType<NestedCustomFieldConfigurationRepository>().As<INestedCustomFieldConfigurationRepository>();
            builder.RegisterType<NestedCustomFieldItemToShowRepository>().As<INestedCustomFieldItemToShowRepository>();

            //HTTP Services
            builder.RegisterType<GaldetecHttpService>().As<IGaldetecHttpService>();

            builder.RegisterType<NotificationsAlert>().As<INotificationsAlert>().SingleInstance();
            builder.RegisterType<TokenExpirationHandler>().As<ITokenExpirationHandler>().SingleInstance();

            
            // Each remote service gets its own list of NamedParameter values, matched by name to
            // the constructor parameters baseUrl, publicKeys, rawData and passPhrase. Autofac
            // ignores a named parameter that matches no constructor parameter. If a parameter is
            // renamed, its value goes unused, and Autofac tries to resolve that argument from the
            // container instead.
            builder.RegisterType<CustomVATService>().As<ICustomVATService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("baseUrl", Constants.Server("https://mobileapi.example/")),
                new NamedParameter("publicKeys", Constants.API_PUBLIC_KEYS),
                new NamedParameter("rawData", "YOUR_CLIENT_CERTIFICATE_BASE64"),
                new NamedParameter("passPhrase", "YOUR_CERTIFICATE_PASSPHRASE"),
            });

            // The same four values are repeated for every service below. Changing the server
            // address or the certificate values means editing each list.
            builder.RegisterType<ProfileService>().As<IProfileService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("baseUrl", Constants.Server("https://mobileapi.example/")),
                new NamedParameter("publicKeys", Constants.API_PUBLIC_KEYS),
                new NamedParameter("rawData", "YOUR_CLIENT_CERTIFICATE_BASE64"),
                new NamedParameter("passPhrase", "YOUR_CERTIFICATE_PASSPHRASE"),
            });

            builder.RegisterType<ExpenseService>().As<IExpenseService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("baseUrl", Constants.Server("https://mobileapi.example/")),
                new NamedParameter("publicKeys", Constants.API_PUBLIC_KEYS),
                new NamedParameter("rawData", "YOUR_CLIENT_CERTIFICATE_BASE64"),
                new NamedParameter("passPhrase", "YOUR_CERTIFICATE_PASSPHRASE"),
            });

            builder.RegisterType<ReportService>().As<IReportService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("baseUrl", Constants.Server("https://mobileapi.example/")),
                new NamedParameter("publicKeys", Constants.API_PUBLIC_KEYS),
                new NamedParameter("rawData", "YOUR_CLIENT_CERTIFICATE_BASE64"),
                new NamedParameter("passPhrase", "YOUR_CERTIFICATE_PASSPHRASE"),
            });

            builder.RegisterType<MastersService>().As<IMastersService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("baseUrl", Constants.Server("https://mobileapi.example/")),
                new NamedParameter("publicKeys", Constants.API_PUBLIC_KEYS),
                new NamedParameter("rawData", "YOUR_CLIENT_CERTIFICATE_BASE64"),
                new NamedParameter("passPhrase", "YOUR_CERTIFICATE_PASSPHRASE"),
            });

            builder.RegisterType<DynamicFieldService>().As<IDynamicFieldService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("baseUrl", Constants.Server("https://mobileapi.example/")),
                new NamedParameter("publicKeys", Constants.API_PUBLIC_KEYS),
                new NamedParameter("rawData", "YOUR_CLIENT_CERTIFICATE_BASE64"),
                new NamedParameter("passPhrase", "YOUR_CERTIFICATE_PASSPHRASE"),
            });

            builder.RegisterType<NotificationService>().As<INotificationService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("baseUrl", Constants.Server("https://mobileapi.example/")),
                new NamedParameter("publicKeys", Constants.API_PUBLIC_KEYS),
                new NamedParameter("rawData", "YOUR_CLIENT_CERTIFICATE_BASE64"),
                new NamedParameter("passPhrase", "YOUR_CERTIFICATE_PASSPHRASE"),
            });

            builder.RegisterType<AdvanceService>().As<IAdvanceService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("baseUrl", Constants.Server("https://mobileapi.example/")),
                new NamedParameter("publicKeys", Constants.API_PUBLIC_KEYS),
                new NamedParameter("rawData", "YOUR_CLIENT_CERTIFICATE_BASE64"),
                new NamedParameter("passPhrase", "YOUR_CERTIFICATE_PASSPHRASE"),
            });

            // The token service takes a different parameter set: a full token endpoint path plus
            // clientId and clientSecret, again matched by name.
            builder.RegisterType<IdentityServerService>().As<IIdentityServerService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("baseUrl", Constants.Server("https://login.example/identity/connect/token")),
                new NamedParameter("clientId", "YOUR_CLIENT_ID"),
                new NamedParameter("clientSecret", "YOUR_CLIENT_SECRET"),
            });

            // The two path templates carry numbered format slots that must be filled in the order
            // shown. Autocomplete takes key, input, language and session token in slots 0 to 3.
            // Directions takes origin, destination, then slot 2 placed straight after the
            // destination with no separator, then key.
            builder.RegisterType<GoogleMapsService>().As<IGoogleMapsService>().SingleInstance().WithParameters(new List<Parameter>()
            {
                new NamedParameter("apiKey", "YOUR_GOOGLE_MAPS_API_KEY"),
                new NamedParameter("googleAutocompleteApiPath", Constants.Server("https://maps.googleapis.com/maps/api/place/autocomplete/json?key={0}&input={1}&language={2}&sessiontoken={3}")),
                new NamedParameter("googleDirectionsApiPath", Constants.Server("https://maps.googleapis.com/maps/api/directions/json?origin={0}&destination={1}{2}&key={3}")),
            });

            
            // Each synchronizer is one shared instance exposed both as IEntitySynchronizer<T> for
            // its entity and as the non-generic IEntitySynchronizer. Resolving
            // IEnumerable<IEntitySynchronizer> returns all of them in the order they are
            // registered here. Moving a line therefore changes the order any consumer of that
            // collection sees.
            builder.RegisterType<ProfileSynchronizer>().As<IEntitySynchronizer<Profile>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<PerDiemPolicySynchronizer>().As<IEntitySynchronizer<PerDiemPolicy>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<AdvanceDynamicFieldSynchronizer>().As<IEntitySynchronizer<AdvanceDynamicField>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<AdvanceSynchronizer>().As<IEntitySynchronizer<Advance>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<ResourceSynchronizer>().As<IEntitySynchronizer<Resource>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<ThemeSynchronizer>().As<IEntitySynchronizer<StyleProperty>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<NotificationSynchronizer>().As<IEntitySynchronizer<Notification>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<UserImpersonationSynchronizer>().As<IEntitySynchronizer<ImpersonatedUser>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<CurrencySynchronizer>().As<IEntitySynchronizer<Currency>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<DynamicFieldItemSynchronizer>().As<IEntitySynchronizer<DynamicFieldItem>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<WorkflowSynchronizer>().As<IEntitySynchronizer<Workflow>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<RouteSynchronizer>().As<IEntitySynchronizer<Route>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<MileageGroupSynchronizer>().As<IEntitySynchronizer<MileageGroup>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<ProjectSynchronizer>().As<IEntitySynchronizer<Project>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<PaymentTypeSynchronizer>().As<IEntitySynchronizer<PaymentType>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<CategorySynchronizer>().As<IEntitySynchronizer<Category>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<ReportRuleSynchronizer>().As<IEntitySynchronizer<ReportRule>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<ExpenseSynchronizer>().As<IEntitySynchronizer<Expense>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<MileageExpenseSynchronizer>().As<IEntitySynchronizer<Mileage>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<CustomVATSynchronizer>().As<IEntitySynchronizer<CustomVATRate>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<ReportDynamicFieldSynchronizer>().As<IEntitySynchronizer<ReportDynamicField>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<ExpenseDynamicFieldSynchronizer>().As<IEntitySynchronizer<ExpenseDynamicField>>().As<IEntitySynchronizer>().SingleInstance();
            builder.RegisterType<ReportSynchronizer>().As<IEntitySynchronizer<Report>>().As<IEntitySynchronizer>().SingleInstance();
            

            // RegisterAutoMapper scans the given assembly for mapping profiles. The two calls
            // cover the assemblies that hold the data-layer and the HTTP-layer marker types.
            builder.RegisterAutoMapper(typeof(Galdetec.App.Data.Mapper.EntityMappers).Assembly);
            builder.RegisterAutoMapper(typeof(Galdetec.Service.Http.Mapper.HttpMappers).Assembly);
            builder.RegisterType<ExpenseManager>().As<IExpenseManager>().SingleInstance();
            builder.RegisterType<MileageManager>().As<IMileageManager>().SingleInstance();
            builder.RegisterType<ProfileManager>().As<IProfileManager>().SingleInstance();
            builder.RegisterType<TokenManager>().As<ITokenManager>().SingleInstance();
            builder.RegisterType<ReportManager>().As<IReportManager>().SingleInstance();
            builder.RegisterType<ReportToReviewManager>().As<IReportToReviewManager>().SingleInstance();
            builder.RegisterType<NotificationManager>().As<INotificationManager>().SingleInstance();
            builder.RegisterType<DeviceNotificationManager>().As<IDeviceNotificationManager>().SingleInstance();

            // ConciliationManager has no lifetime, so each resolve creates a new manager. Its
            // baseUrl literal is passed to the constructor directly by name.
            builder.RegisterType<ConciliationManager>().As<IConciliationManager>().WithParameter("baseUrl", "https://mobileapi.example/");
            builder.RegisterType<ResourceManager>().As<IResourceManager>().SingleInstance();
            // AttachmentManager is shared and also receives its baseUrl literal by name.
            builder.RegisterType<AttachmentManager>().As<IAttachmentManager>().SingleInstance().WithParameter("baseUrl", "https://mobileapi.example/");
            builder.RegisterType<ExpenseFilterManager>().As<IExpenseFilterManager>().SingleInstance();
            builder.RegisterType<CapturesManager>().As<ICapturesManager>().SingleInstance();
            builder.RegisterType<MaintenanceManager>().As<IMaintenanceManager>().SingleInstance();
            builder.RegisterType<CategoryManager>().As<ICategoryManager>().SingleInstance();
            builder.RegisterType<AdvanceManager>().As<IAdvanceManager>().SingleInstance();
            // CleanUpUserWhenFirstLauch resolves SecureManager again. Because it is a singleton,
            // that is the same object the rest of the app uses.
            builder.RegisterType<SecureManager>().As<ISecureManager>().SingleInstance();
            builder.RegisterType<CurrencyManager>().As<ICurrencyManager>().SingleInstance();
            builder.RegisterType<CustomVATManager>().As<ICustomVATManager>().SingleInstance();

            builder.RegisterType<DynamicFieldManager>().As<IDynamicFieldManager>().SingleInstance();
            builder.RegisterType<DynamicFieldItemManager>().As<IDynamicFieldItemManager>().SingleInstance();
            builder.RegisterType<DynamicFieldValueManager>().As<IDynamicFieldValueManager>().SingleInstance();
            builder.RegisterType<ImageDownloaderManager>().As<IImageDownloaderManager>().SingleInstance();
            builder.RegisterType<PaymentTypeManager>().As<IPaymentTypeManager>().SingleInstance();
            builder.RegisterType<PerDiemManager>().As<IPerDiemManager>().SingleInstance();
            builder.RegisterType<WorkflowManager>().As<IWorkflowManager>().SingleInstance();
            builder.RegisterType<TrackEventManager>().As<ITrackEventManager>().SingleInstance();

            builder.RegisterType<ImageManager>().As<IImageManager>().SingleInstance();
            builder.RegisterType<DelegationManager>().As<IDelegationManager>().SingleInstance();
            builder.RegisterType<DynamicFieldValueManager>().As<IDynamicFieldValueManager>().SingleInstance();
            builder.RegisterType<DynamicFieldRecordManager>().As<IDynamicFieldRecordManager>().SingleInstance();
            builder.RegisterType<DynamicFieldViewModelManager>().As<IDynamicFieldViewModelManager>().SingleInstance();
        }

        /// <summary>
        /// Runs against the built container, so everything registered above can be resolved here.
        /// The order is base actions, then configurator Init, then the first-launch clean-up. The
        /// clean-up resolves the profile manager only after the database configurator has been
        /// initialised.
        /// </summary>
        protected override void ExecutePreStartupActions(Autofac.IContainer container)
        {
            base.ExecutePreStartupActions(container);
            // The configurator has no lifetime, so this resolve creates a fresh instance used only
            // for the Init call.
            container.Resolve<IGaldetecDbConfigurator>().Init();
            CleanUpUserWhenFirstLauch(container);
        }
        /// <summary>
        /// Clears the stored user only when two conditions both hold.
        /// VersionTracking.IsFirstLaunchEver must be true, which happens only on the first run
        /// Xamarin.Essentials records for the app, and GetLogedProfile must return null. For
        /// example, a fresh install with no profile gets CleanLogedUser plus deletion of
        /// ShowTutorial. A fresh install where a profile is found gets nothing. Any later launch
        /// gets nothing, whatever the profile.
        /// </summary>
        private void CleanUpUserWhenFirstLauch(Autofac.IContainer container)
        {
            var profileManager = container.Resolve<IProfileManager>();
            bool isFirstLaunchEver = Xamarin.Essentials.VersionTracking.IsFirstLaunchEver;

            // The && short-circuits, so GetLogedProfile is called only when this is the first
            // launch ever.
            if (isFirstLaunchEver && profileManager.GetLogedProfile() == null)
            {
                // The secure manager is resolved only inside the branch, so other launches never
                // resolve it here.
                var secureManager = container.Resolve<ISecureManager>();

                profileManager.CleanLogedUser();

                // ShowTutorial is the one key passed to the secure manager for deletion; nothing
                // else is removed through it here.
                secureManager.Delete("ShowTutorial");
            }

        }
    }
}
