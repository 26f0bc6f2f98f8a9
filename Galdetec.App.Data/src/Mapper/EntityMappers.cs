/*
 * Registers AutoMapper type maps that convert between the persistence types in the Entities
 * namespace and the matching DTO types, in both directions. The constructor runs every private
 * group method, one per area of the model, and each group declares each direction with its own
 * CreateMap call rather than deriving one from the other. Most maps rely on AutoMapper's default
 * matching of member names. The explicit member rules cover members whose names or shapes differ,
 * so a change to one side of such a pair must be mirrored in the opposite map.
 */
using AutoMapper;
using Galdetec.App.Data.Entities;

namespace Galdetec.App.Data.Mapper
{
    public class EntityMappers : AutoMapper.Profile
    {
        /// <summary>
        /// AutoMapper runs this constructor when the profile is added to a mapper configuration, so
        /// every map must be registered here; a group method that is not called from this
        /// constructor has no effect.
        /// </summary>
        public EntityMappers()
        {
            MastersMapper();
            ExpensesMapper();
            DynamicFieldsMapper();
            AttachedImagesMapper();
            CustomVATsMapper();
            ReportsMapper();
            AdvancesMapper();
            AlertsMapper();
            NotificationsMapper();
            PerDiemPoliciesMapper();
            DelegationMapper();
        }

        private void DelegationMapper()
        {
            // The entity exposes RepositoryId and the DTO exposes IdRepository, which name-based
            // matching would not pair, so the member is wired explicitly here and again, reversed,
            // on the next line.
            CreateMap<ImpersonatedUser, DTO.ImpersonatedUser>().ForMember(d => d.IdRepository, opt => opt.MapFrom(src => src.RepositoryId));
            CreateMap<DTO.ImpersonatedUser, ImpersonatedUser>().ForMember(d => d.RepositoryId, opt => opt.MapFrom(src => src.IdRepository));
            // The UserToDelegate types have no member rules, so values copy only between members
            // whose names match on both sides.
            CreateMap<DTO.UserToDelegate, UserToDelegate>();
            CreateMap<UserToDelegate, DTO.UserToDelegate>();
        }

        private void PerDiemPoliciesMapper()
        {
            // If these per-diem types contain one another, for example a policy holding rules or
            // destinations, AutoMapper maps those members through the maps registered below for
            // each nested pair, which is why every level has its own map.
            CreateMap<Entities.PerDiemPolicy, DTO.PerDiemPolicy>();
            CreateMap<Entities.PerDiemPolicyRule, DTO.PerDiemPolicyRule>();

            CreateMap<Entities.PerDiemPolicyDestination, DTO.PerDiemPolicyDestination>();
            CreateMap<Entities.PerDiemPolicyDestinationPeriod, DTO.PerDiemPolicyDestinationPeriod>();
            CreateMap<Entities.PerDiemPolicyDestinationPeriodItem, DTO.PerDiemPolicyDestinationPeriodItem>();

            // These reverse maps are declared separately, so a member rule added to a forward map
            // above does not carry over to them.
            CreateMap<DTO.PerDiemPolicy, Entities.PerDiemPolicy>();
            CreateMap<DTO.PerDiemPolicyRule, Entities.PerDiemPolicyRule>();
            CreateMap<DTO.PerDiemPolicyDestination, Entities.PerDiemPolicyDestination>();
            CreateMap<DTO.PerDiemPolicyDestinationPeriod, Entities.PerDiemPolicyDestinationPeriod>();
            CreateMap<DTO.PerDiemPolicyDestinationPeriodItem, Entities.PerDiemPolicyDestinationPeriodItem>();
        }

        private void NotificationsMapper()
        {
            CreateMap<Entities.Notification, DTO.Notification>();
            CreateMap<DTO.Notification, Entities.Notification>();
        }

        private void AlertsMapper()
        {
            CreateMap<Entities.Alert, DTO.Alert>();
            CreateMap<DTO.Alert, Entities.Alert>();
        }

        private void AdvancesMapper()
        {
            CreateMap<Entities.Advance, DTO.Advance>();
            // The entity stores each amount as flat pairs of columns, while the DTO groups them
            // into Base, Source and Target objects. Each rule builds a new AdvanceAmount from one
            // pair, for example BaseAmount 100 with BaseCurrencyId 3 gives Base with Amount 100
            // and CurrencyId 3.
            CreateMap<Entities.AdvanceForeignExchange, DTO.AdvanceForeignExchange>()
                .ForMember(dest => dest.Base, opt => opt.MapFrom(src => new DTO.AdvanceAmount()
                {
                    Amount = src.BaseAmount,
                    CurrencyId = src.BaseCurrencyId
                }))
                .ForMember(dest => dest.Source, opt => opt.MapFrom(src => new DTO.AdvanceAmount()
                {
                    Amount = src.SourceAmount,
                    CurrencyId = src.SourceCurrencyId
                }))
                .ForMember(dest => dest.Target, opt => opt.MapFrom(src => new DTO.AdvanceAmount()
                {
                    Amount = src.TargetAmount,
                    CurrencyId = src.TargetCurrencyId
                }));
            // Dynamic fields on advances have their own entity and DTO types, separate from the
            // general dynamic field maps registered in DynamicFieldsMapper.
            CreateMap<Entities.AdvanceDynamicField, DTO.AdvanceDynamicField>();

            CreateMap<DTO.Advance, Entities.Advance>();
            // This reverses the grouping above: each nested DTO amount is split back into its two
            // flat entity columns, one explicit rule per column.
            CreateMap<DTO.AdvanceForeignExchange, Entities.AdvanceForeignExchange>()
                .ForMember(dest => dest.BaseCurrencyId, opt => opt.MapFrom(src => src.Base.CurrencyId))
                .ForMember(dest => dest.BaseAmount, opt => opt.MapFrom(src => src.Base.Amount))
                .ForMember(dest => dest.SourceCurrencyId, opt => opt.MapFrom(src => src.Source.CurrencyId))
                .ForMember(dest => dest.SourceAmount, opt => opt.MapFrom(src => src.Source.Amount))
                .ForMember(dest => dest.TargetCurrencyId, opt => opt.MapFrom(src => src.Target.CurrencyId))
                .ForMember(dest => dest.TargetAmount, opt => opt.MapFrom(src => src.Target.Amount))
                ;
            CreateMap<DTO.AdvanceDynamicField, Entities.AdvanceDynamicField>();
        }

        private void ReportsMapper()
        {
            CreateMap<Entities.Report, DTO.Report>();
            // Each report view type has its own map pair; AutoMapper does not reuse the Report map
            // for these types.
            CreateMap<Entities.ReportToReview, DTO.ReportToReview>();
            CreateMap<Entities.ReportLiquidation, DTO.ReportLiquidation>();

            CreateMap<DTO.Report, Entities.Report>();
            CreateMap<DTO.ReportToReview, Entities.ReportToReview>();
            CreateMap<DTO.ReportLiquidation, Entities.ReportLiquidation>();
        }

        private void CustomVATsMapper()
        {
            // The VAT rate, category, amount and period types each need their own map so that any
            // members holding one another's types can be converted.
            CreateMap<Entities.CustomVATRate, DTO.CustomVATRate>();
            CreateMap<Entities.CustomVATRateCategory, DTO.CustomVATRateCategory>();
            CreateMap<Entities.CustomVATRateAmount, DTO.CustomVATRateAmount>();
            CreateMap<Entities.CustomVATRatePeriod, DTO.CustomVATRatePeriod>();

            CreateMap<DTO.CustomVATRate, Entities.CustomVATRate>();
            CreateMap<DTO.CustomVATRateCategory, Entities.CustomVATRateCategory>();
            CreateMap<DTO.CustomVATRateAmount, Entities.CustomVATRateAmount>();
            CreateMap<DTO.CustomVATRatePeriod, Entities.CustomVATRatePeriod>();
        }

        private void AttachedImagesMapper()
        {
            // Attached images map in both directions purely by matching member names.
            CreateMap<Entities.AttachedImage, DTO.AttachedImage>();

            CreateMap<DTO.AttachedImage, Entities.AttachedImage>();
        }

        private void DynamicFieldsMapper()
        {
            CreateMap<Entities.ExpenseDynamicField, DTO.ExpenseDynamicField>();
            CreateMap<Entities.ReportDynamicField, DTO.ReportDynamicField>();
            // The same entity type is mapped both to its specific DTO and to the general
            // DTO.DynamicField. AutoMapper picks the map from the source and destination types
            // passed to each Map call, so both can exist side by side.
            CreateMap<Entities.ExpenseDynamicField, DTO.DynamicField>();
            CreateMap<Entities.ReportDynamicField, DTO.DynamicField>();
            CreateMap<Entities.DynamicField, DTO.DynamicField>();
            CreateMap<Entities.DynamicFieldRecord, DTO.DynamicFieldRecord>();
            CreateMap<Entities.DynamicFieldCategory, DTO.DynamicFieldCategory>();
            CreateMap<Entities.DynamicFieldItem, DTO.DynamicFieldItem>();
            CreateMap<Entities.DynamicFieldValue, DTO.DynamicFieldValue>();
            // The nested custom field configuration types are listed here with the other dynamic
            // field maps and have a matching reverse pair below.
            CreateMap<Entities.NestedCustomFieldRootConfiguration, DTO.NestedCustomFieldRootConfiguration>();
            CreateMap<Entities.NestedCustomFieldItemToShow, DTO.NestedCustomFieldItemToShow>();

            CreateMap<DTO.ExpenseDynamicField, Entities.ExpenseDynamicField>();
            CreateMap<DTO.ReportDynamicField, Entities.ReportDynamicField>();
            // Both specific DTO field types can also be mapped into the general
            // Entities.DynamicField, alongside the specific entity maps declared just above.
            CreateMap<DTO.ExpenseDynamicField, Entities.DynamicField>();
            CreateMap<DTO.ReportDynamicField, Entities.DynamicField>();
            CreateMap<DTO.DynamicField, Entities.DynamicField>();
            CreateMap<DTO.DynamicFieldRecord, Entities.DynamicFieldRecord>();
            CreateMap<DTO.DynamicFieldCategory, Entities.DynamicFieldCategory>();
            CreateMap<DTO.DynamicFieldItem, Entities.DynamicFieldItem>();
            CreateMap<DTO.DynamicFieldValue, Entities.DynamicFieldValue>();
            CreateMap<DTO.NestedCustomFieldRootConfiguration, Entities.NestedCustomFieldRootConfiguration>();
            CreateMap<DTO.NestedCustomFieldItemToShow, Entities.NestedCustomFieldItemToShow>();
        }

        private void ExpensesMapper()
        {
            // Mileage, per-diem and bank movement types each get their own map, so any Expense
            // member of one of these types can be converted through it.
            CreateMap<Entities.Expense, DTO.Expense>();
            CreateMap<Entities.Mileage, DTO.Mileage>();
            CreateMap<Entities.ExpenseWaitingToBeProcessedLongTime, DTO.ExpenseWaitingToBeProcessedLongTime>();
            CreateMap<Entities.MileageItinerary, DTO.MileageItinerary>();
            CreateMap<Entities.PerDiemExpense, DTO.PerDiemExpense>();
            CreateMap<Entities.PerDiemItem, DTO.PerDiemItem>();
            CreateMap<Entities.ExpenseBankMovements, DTO.ExpenseBankMovements>();

            // These reverse maps carry no member rules, so a member renamed on only one side would
            // stop being copied in this direction.
            CreateMap<DTO.Expense, Entities.Expense>();
            CreateMap<DTO.Mileage, Entities.Mileage>();
            CreateMap<DTO.ExpenseWaitingToBeProcessedLongTime, Entities.ExpenseWaitingToBeProcessedLongTime>();
            CreateMap<DTO.MileageItinerary, Entities.MileageItinerary>();
            CreateMap<DTO.PerDiemExpense, Entities.PerDiemExpense>();
            CreateMap<DTO.PerDiemItem, Entities.PerDiemItem>();
            CreateMap<DTO.ExpenseBankMovements, Entities.ExpenseBankMovements>();
        }

        private void MastersMapper()
        {
            // Reference data such as currencies, categories and workflows maps by member names
            // alone in both directions.
            CreateMap<Entities.Resource, DTO.Resource>();
            CreateMap<Entities.Category, DTO.Category>();
            CreateMap<Entities.Currency, DTO.Currency>();
            CreateMap<Entities.Language, DTO.Language>();
            CreateMap<Entities.PaymentType, DTO.PaymentType>();
            CreateMap<Entities.Route, DTO.Route>();
            CreateMap<Entities.MileageGroup, DTO.MileageGroup>();
            CreateMap<Entities.Workflow, DTO.Workflow>();
            CreateMap<Entities.ReportRule, DTO.ReportRule>();
            CreateMap<Entities.Project, DTO.Project>();

            // These mirror the maps above for the opposite direction; a type added to one list
            // needs an entry in the other to convert both ways.
            CreateMap<DTO.Resource, Entities.Resource>();
            CreateMap<DTO.Category, Entities.Category>();
            CreateMap<DTO.Currency, Entities.Currency>();
            CreateMap<DTO.Language, Entities.Language>();
            CreateMap<DTO.PaymentType, Entities.PaymentType>();
            CreateMap<DTO.Route, Entities.Route>();
            CreateMap<DTO.MileageGroup, Entities.MileageGroup>();
            CreateMap<DTO.Workflow, Entities.Workflow>();
            CreateMap<DTO.ReportRule, Entities.ReportRule>();
            CreateMap<DTO.Project, Entities.Project>();
        }
    }
}
