/*
 * Registers AutoMapper maps that convert data between the HTTP API models and the app's DTOs, and
 * from several API models straight into data entities. The constructor sets one profile option and
 * then calls ten private methods, each of which only registers the maps for one area, such as
 * profile, reports, expenses or per-diem policies. Most maps copy members by matching names. The
 * custom ones rename members, flatten nested objects into flat fields or rebuild them, derive
 * states in BeforeMap or AfterMap, or stamp a parent's id onto child rows after the collections
 * are mapped. Nothing is converted here; the maps run later, when a mapper built from this profile
 * is used.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using IdentityModel.Client;
using AutoMapper;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.Service.Http.Models;

namespace Galdetec.Service.Http.Mapper
{
    /// <summary>
    /// Mapping configuration -- Data Transfer Object to Http Transfer Object
    /// </summary>
    public class HttpMappers : AutoMapper.Profile
    {
        /// <summary>
        /// Builds the profile. Every grouped method below only calls CreateMap, so nothing is
        /// mapped while the constructor runs.
        /// </summary>
        public HttpMappers()
        {
			// Null source collections map to null rather than empty lists. The null checks in the
			// AfterMap blocks depend on this.
			AllowNullCollections = true;

			// Each call adds the maps for one area to this profile. The option set above applies
			// to all of them, so it must be set before these calls.
			ProfileMapper();
            NotificationsMapper();
            MastersMapper();
            ExpenseMapper();
            DynamicFieldsMapper();
            CustomVATsMapper();
            ReportsMapper();
            AdvancesMapper();
            PerDiemPoliciesMapper();
            ImpersonatedUserMapper();
		}

        /// <summary>
        /// Registers a plain two-way map in which every member is copied by matching name, with no
        /// custom members.
        /// </summary>
        private void ImpersonatedUserMapper()
        {
            CreateMap<ImpersonatedUserApiModel, ImpersonatedUser>();
            CreateMap<ImpersonatedUser, ImpersonatedUserApiModel>();
        }

        /// <summary>
        /// Covers a nested per-diem hierarchy: policy, rules, destinations, periods and items.
        /// Collections inside each level are converted element by element using the map registered
        /// for the next level down. This is why each level has its own CreateMap in both
        /// directions.
        /// </summary>
        private void PerDiemPoliciesMapper()
        {
            // Apart from the renamed removal flag, every other policy member, including its nested
            // collections, is copied by name.
            CreateMap<PerDiemPolicyApiModel, PerDiemPolicy>()
                .ForMember(dest => dest.IsRemoved, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        // The API's Deleted flag becomes IsRemoved locally. The reverse map at the
                        // end relies on matching names only.
                        return src.Deleted;
                    });
                });

            CreateMap<PerDiemPolicyRuleApiModel, PerDiemPolicyRule>()
                .ForMember(dest => dest.RuleTypeId, opt =>
                {
                    opt.MapFrom((src, dest) =>
                                {
                                    // Only the rule type's Id is kept. RuleType must be present in
                                    // the API payload.
                                    return src.RuleType.Id;
                                });
                });

            // The API calls the destination's child list DestinationPeriods. Each element is
            // converted with the period map registered just below.
            CreateMap<PerDiemPolicyDestinationApiModel, PerDiemPolicyDestination>()
                .ForMember(dest => dest.Periods, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.DestinationPeriods;
                    });
                });

            // The period's PerDiemItems become Items. Each element goes through the item map
            // registered next.
            CreateMap<PerDiemPolicyDestinationPeriodApiModel, PerDiemPolicyDestinationPeriod>()
                .ForMember(dest => dest.Items, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.PerDiemItems;
                    });
                });

            // The item's local LiteralKey is taken from the API's LiteralKeyMobile. No other key
            // value from the API item is used for it.
            CreateMap<PerDiemPolicyDestinationPeriodItemApiModel, PerDiemPolicyDestinationPeriodItem>()
                .ForMember(dest => dest.LiteralKey, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.LiteralKeyMobile;
                    });
                });
            
            // The outgoing direction has no member configuration. Each level is copied by name,
            // and the per-level maps let nested lists convert as well.
            CreateMap<PerDiemPolicy, PerDiemPolicyApiModel>();
            CreateMap<PerDiemPolicyRule, PerDiemPolicyRuleApiModel>();
            CreateMap<PerDiemPolicyDestination, PerDiemPolicyDestinationApiModel>();
            CreateMap<PerDiemPolicyDestinationPeriod, PerDiemPolicyDestinationPeriodApiModel>();
            CreateMap<PerDiemPolicyDestinationPeriodItem, PerDiemPolicyDestinationPeriodItemApiModel>();
        }

        /// <summary>
        /// Converts advances, their currency lines and their dynamic fields. The outgoing advance
        /// map reshapes a list of currencies into either single-currency top-level fields or a
        /// multi-currency flag.
        /// </summary>
        private void AdvancesMapper()
        {
            // Incoming maps copy members by name, from the API models to the DTOs.
            CreateMap<AdvanceForeignExchangeApiModel, AdvanceForeignExchange>();
            // The DTO type is fully qualified. An AdvanceAmount type exists in both
            // Galdetec.App.DTO and Galdetec.Service.Http.Models, and both namespaces are imported,
            // so the short name would be ambiguous.
            CreateMap<AdvanceAmountApiModel, Galdetec.App.DTO.AdvanceAmount>();
            CreateMap<AdvanceDynamicFieldApiModel, AdvanceDynamicField>();

            CreateMap<AdvanceForeignExchange, AdvanceForeignExchangeApiModel>();
            CreateMap<Galdetec.App.DTO.AdvanceAmount, AdvanceAmountApiModel>();
            CreateMap<AdvanceDynamicField, AdvanceDynamicFieldApiModel>();
            // Worked cases for the members below. With one currency entry, Amount and CurrencyId
            // come from that entry's Target, ExchangeRate comes from the entry itself, and
            // MultiCurrency is false. With two entries, all three values are null and
            // MultiCurrency is true. Each member calls Count() separately, so the sequence is
            // enumerated again for every member.
            CreateMap<Advance, AdvanceToApi>()
                .ForMember(dest => dest.Reason, opt =>
                {
                    // The API's Reason is filled from the advance's Name.
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Name;
                    });
                })
                .ForMember(dest => dest.TravelDays, opt =>
                {
                    // TravelDays is the API's name for the local DaysTrip value.
                    opt.MapFrom((src, dest) =>
                    {
                        return src.DaysTrip;
                    });
                })
                .ForMember(dest => dest.Amount, opt =>
                {
                    // Single-currency advances send the amount, currency and rate at the top
                    // level. With more than one currency these fields are null and MultiCurrency
                    // signals the list instead. At least one entry is expected, because First()
                    // throws on an empty sequence.
                    opt.MapFrom(src => src.Currencies.Count() > 1 ? null : src.Currencies.First().Target.Amount);
                })
                .ForMember(dest => dest.CurrencyId, opt =>
                {
                    // The cast to int? is needed so both branches of the conditional share a
                    // nullable type and null can be returned.
                    opt.MapFrom(src => src.Currencies.Count() > 1 ? null : (int?)src.Currencies.First().Target.CurrencyId);
                })
                .ForMember(dest => dest.ExchangeRate, opt =>
                {
                    // Unlike Amount and CurrencyId, the rate is read from the currency entry
                    // itself rather than from its Target.
                    opt.MapFrom(src => src.Currencies.Count() > 1 ? null : src.Currencies.First().ExchangeRate);
                })
                .ForMember(dest => dest.MultiCurrency, opt =>
                {
                    // This flag must agree with the three conditions above. All four use the same
                    // Count() > 1 test.
                    opt.MapFrom(src => src.Currencies.Count() > 1);
                });
            
            // These two maps skip the DTO layer and go from API models straight to data entities.
            // The Entities namespace is not imported, so the entity types are written out in full.
            CreateMap<AdvanceForeignExchangeApiModel, Galdetec.App.Data.Entities.AdvanceForeignExchange>();
            CreateMap<AdvanceDynamicFieldApiModel, Galdetec.App.Data.Entities.AdvanceDynamicField>();
        }

        /// <summary>
        /// Converts reports, reports under review, liquidations and the advances attached to
        /// reports. It does this both for the DTOs and for the stored entities. The state rules in
        /// the AfterMap blocks appear twice, once for each target.
        /// </summary>
        private void ReportsMapper()
        {
            // Worked cases. State Returned with RecoverState Refused gives NOTRECOVERED. State
            // Returned with RecoverState Recovered gives RECOVERED. State Returned with no
            // RecoverState stays Returned. The two inner checks are independent, but RecoverState
            // holds a single value, so at most one of them assigns.
            CreateMap<ReportApiModel, Report>()
                .AfterMap((src, dest) =>
                {
                    // AfterMap runs after member mapping, so it overrides the State copied from
                    // the API. A Returned report with a recover outcome is shown locally as
                    // RECOVERED or NOTRECOVERED. Any other combination keeps the copied state.
                    if (src.RecoverState.HasValue && src.State == ReportStateEnum.Returned)
                    {
                        if (src.RecoverState.Value == ReportRecoverStateEnum.Recovered)
                        {
                            dest.State = ReportStateEnum.RECOVERED;
                            
                        }

                        if (src.RecoverState.Value == ReportRecoverStateEnum.Refused)
                        {
                            dest.State = ReportStateEnum.NOTRECOVERED;
                        }
                    }
                });

            // For reports under review, the expense and mileage lists come from the API's V3
            // collections, not from members with matching names.
            CreateMap<ReportToReviewApiModel, ReportToReview>()
                .ForMember(dest => dest.Expense, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.ExpensesV3;
                    });
                })
                .ForMember(dest => dest.MileageExpense, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.MileagesV3;
                    });
                })
                .AfterMap((src, dest) =>
                {
                    // For reports under review, an Agreed report that has a recover outcome is
                    // pinned to the local AGREED value. Reports without a RecoverState keep the
                    // state copied from the API.
                    if (src.RecoverState.HasValue && src.State == ReportStateEnum.Agreed)
                    {
                        // Both recover outcomes lead to the same result. Any other RecoverState
                        // value leaves the copied Agreed state in place.
                        if (src.RecoverState.Value == ReportRecoverStateEnum.Recovered ||src.RecoverState.Value == ReportRecoverStateEnum.Refused)
                        {
                            dest.State = ReportStateEnum.AGREED;
                        }
                    }
                });

            CreateMap<PostReportReponseApiModel, PostReportResponse>();

            // Advances and their foreign-exchange lines inside a review payload are converted to
            // the same Advance DTO types as regular advances.
            CreateMap<AdvanceReportToReviewApiModel, Advance>();
            CreateMap<AdvanceForeignExchangeReportToReviewApiModel, AdvanceForeignExchange>();
            // Both AdvanceAmount types are written out in full, because the short name exists in
            // both imported namespaces.
            CreateMap<Galdetec.Service.Http.Models.AdvanceAmount, Galdetec.App.DTO.AdvanceAmount>();
            

            // A plain by-name map for the response to sending a report.
            CreateMap<PutSendReportApiModel, PutSendReport>();

            // Worked case: a Currency with Id 1, Code "EUR", a sign and 2 decimal places fills
            // CurrencyId 1, CurrencyCode "EUR", CurrencySign and DecimalNumbers 2. All other
            // liquidation members are copied by name.
            CreateMap<ReportLiquidationApiModel, ReportLiquidation>()
                .ForMember(dest => dest.CurrencyId, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        // Currency is flattened into four fields. The API model must carry a
                        // non-null Currency.
                        return src.Currency.Id;
                    });
                })
                .ForMember(dest => dest.CurrencyCode, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Currency.Code;
                    });
                })
                .ForMember(dest => dest.CurrencySign, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Currency.Sign;
                    });
                })
                .ForMember(dest => dest.DecimalNumbers, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Currency.DecimalNumbers;
                    });
                });

            CreateMap<AdvanceApiModel, Advance>();

            // The outgoing report maps have no state rule. Both sides use ReportStateEnum, so a
            // locally derived value such as RECOVERED is copied as it is.
            CreateMap<Report, ReportApiModel>();
            CreateMap<Report, PutReportApiModel>();
            CreateMap<ReportToReview, ReportToReviewApiModel>();
            CreateMap<PostReportResponse, PostReportReponseApiModel>();
            CreateMap<Advance, AdvanceApiModel>();
            // Advances are turned back into the review-payload shape by name. The foreign-exchange
            // lines and amounts get their own maps on the next lines.
            CreateMap<Advance, AdvanceReportToReviewApiModel>();
            CreateMap<AdvanceForeignExchange, AdvanceForeignExchangeReportToReviewApiModel>();
            CreateMap<Galdetec.App.DTO.AdvanceAmount, Galdetec.Service.Http.Models.AdvanceAmount>();
            CreateMap<PutSendReport, PutSendReportApiModel>();
            // This rebuilds a CurrencyApiModel from the flattened liquidation fields, reversing
            // the map above.
            CreateMap<ReportLiquidation, CurrencyApiModel>()
                .ForMember(dest => dest.Id, opt =>
                {
                    // Each CurrencyApiModel member is read from the matching flattened field of
                    // the liquidation.
                    opt.MapFrom((src, dest) =>
                    {
                        return src.CurrencyId;
                    });
                })
                .ForMember(dest => dest.Code, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.CurrencyCode;
                    });
                })
                .ForMember(dest => dest.Sign, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.CurrencySign;
                    });
                })
                .ForMember(dest => dest.DecimalNumbers, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.DecimalNumbers;
                    });
                });
            // A plain by-name map, separate from the CurrencyApiModel map above.
            CreateMap<ReportLiquidation, ReportLiquidationApiModel>();

            // Expense and MileageExpense are ignored, so this map leaves the stored report's
            // expense lists untouched. Only the other members and the derived state are written.
            CreateMap<ReportApiModel, Galdetec.App.Data.Entities.Report>()
                .ForMember(dest => dest.Expense, opt => opt.Ignore())
                .ForMember(dest => dest.MileageExpense, opt => opt.Ignore())
                .AfterMap((src, dest) =>
                {
                    // This mirrors the Report DTO map above, so the stored entity gets the same
                    // derived state. Change both together.
                    if (src.RecoverState.HasValue && src.State == ReportStateEnum.Returned)
                    {
                        if (src.RecoverState.Value == ReportRecoverStateEnum.Recovered)
                        {
                            dest.State = ReportStateEnum.RECOVERED;
                            
                        }

                        if (src.RecoverState.Value == ReportRecoverStateEnum.Refused)
                        {
                            dest.State = ReportStateEnum.NOTRECOVERED;
                        }
                    }
                });

            // Unlike the stored Report, the stored ReportToReview does get its expense and mileage
            // lists, taken from the V3 collections.
            CreateMap<ReportToReviewApiModel, Galdetec.App.Data.Entities.ReportToReview>()
                .ForMember(dest => dest.Expense, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.ExpensesV3;
                    });
                })
                .ForMember(dest => dest.MileageExpense, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.MileagesV3;
                    });
                })
                .AfterMap((src, dest) =>
                {
                    // This mirrors the ReportToReview DTO map above. The state rule must stay
                    // identical for the DTO and the entity.
                    if (src.RecoverState.HasValue && src.State == ReportStateEnum.Agreed)
                    {
                        if (src.RecoverState.Value == ReportRecoverStateEnum.Recovered ||src.RecoverState.Value == ReportRecoverStateEnum.Refused)
                        {
                            dest.State = ReportStateEnum.AGREED;
                        }
                    }
                });

            // Both regular advances and advances taken from a review payload map to the same
            // entity type.
            CreateMap<AdvanceApiModel, Galdetec.App.Data.Entities.Advance>();
            CreateMap<AdvanceReportToReviewApiModel, Galdetec.App.Data.Entities.Advance>();
            CreateMap<AdvanceForeignExchangeReportToReviewApiModel, Galdetec.App.Data.Entities.AdvanceForeignExchange>();

            // This is the same four-field currency flattening as the DTO liquidation map. It fails
            // in the same way if Currency is null.
            CreateMap<ReportLiquidationApiModel, Galdetec.App.Data.Entities.ReportLiquidation>()
                .ForMember(dest => dest.CurrencyId, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Currency.Id;
                    });
                })
                .ForMember(dest => dest.CurrencyCode, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Currency.Code;
                    });
                })
                .ForMember(dest => dest.CurrencySign, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Currency.Sign;
                    });
                })
                .ForMember(dest => dest.DecimalNumbers, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Currency.DecimalNumbers;
                    });
                });
        }

        /// <summary>
        /// Registers by-name maps for custom VAT rates, their amounts and their periods. Rates and
        /// periods also get a direct API-to-entity map.
        /// </summary>
        private void CustomVATsMapper()
        {
            CreateMap<CustomVATRateApiModel, CustomVATRate>();
            CreateMap<CustomVATRateAmountApiModel, CustomVATRateAmount>();
            CreateMap<CustomVATRatePeriodApiModel, CustomVATRatePeriod>();

            CreateMap<CustomVATRate, CustomVATRateApiModel>();
            CreateMap<CustomVATRateAmount, CustomVATRateAmountApiModel>();
            CreateMap<CustomVATRatePeriod, CustomVATRatePeriodApiModel>();

            CreateMap<CustomVATRateApiModel, Galdetec.App.Data.Entities.CustomVATRate>();
            CreateMap<CustomVATRatePeriodApiModel, Galdetec.App.Data.Entities.CustomVATRatePeriod>();
        }

        /// <summary>
        /// Converts dynamic fields, their records, values, items and searches. After mapping, the
        /// field maps link each record to its owning field.
        /// </summary>
        private void DynamicFieldsMapper()
        {
            // This is a DTO-to-DTO copy, so an expense-level field can be reused as a report-level
            // field by matching member names.
            CreateMap<ExpenseDynamicField, ReportDynamicField>();
            CreateMap<DynamicFieldValueApiModel, DynamicFieldValue>();
            CreateMap<DynamicFieldValueApiModel, Galdetec.App.Data.Entities.DynamicFieldValue>();

            // Worked case: a field with Id 5 and three records yields three DynamicFieldRecord
            // objects, each with DynamicFieldId 5. The records themselves are built with the
            // RecordApiModel map registered below.
            CreateMap<ExpenseDynamicFieldApiModel, ExpenseDynamicField>()
                .AfterMap((src, dest) =>
                {
                    if (dest.Records != null)
                    {
                        foreach (DynamicFieldRecord x in dest.Records)
                        {
                            // Records arrive without their field id. After mapping, each record
                            // gets the owning field's Id, and a null Records list is skipped.
                            x.DynamicFieldId = src.Id;
                        }
                    }
                });
            // The source Id used for stamping is the report field's own Id.
            CreateMap<ReportDynamicFieldApiModel, ReportDynamicField>()
                .AfterMap((src, dest) =>
                {
                    if (dest.Records != null)
                    {
                        foreach (DynamicFieldRecord x in dest.Records)
                        {
                            // The same record linking is applied for report-level fields as for
                            // expense fields.
                            x.DynamicFieldId = src.Id;
                        }
                    }
                });

            // The element map used for the Records collections of both field maps above.
            CreateMap<RecordApiModel, DynamicFieldRecord>();

            CreateMap<DynamicFieldItemSearchApiModel, DynamicFieldItemSearch>();

            CreateMap<ExpenseDynamicField, ExpenseDynamicFieldApiModel>();
            CreateMap<ReportDynamicField, ReportDynamicFieldApiModel>();

            CreateMap<DynamicFieldRecord, RecordApiModel>();
            CreateMap<DynamicFieldItemSearch, DynamicFieldItemSearchApiModel>();
            CreateMap<DynamicFieldValue, DynamicFieldValueApiModel>();
            CreateMap<DynamicFieldItem, DynamicFieldItemApiModel>();
            
            CreateMap<DynamicFieldItemApiModel, DynamicFieldItem>();
            CreateMap<DynamicFieldValue, DynamicFieldValueApiModel>();

            // Nested custom field configuration maps only go from the API to the DTO. No outgoing
            // map is registered here.
            CreateMap<NestedCustomFieldRootConfigurationApiModel, NestedCustomFieldRootConfiguration>();
            CreateMap<NestedCustomFieldNextChildApiModel, NestedCustomFieldNextChild>();
        }

        /// <summary>
        /// Converts the user profile and the authentication and session data around it. The profile
        /// map turns nested sections of the API model (Menu, Merchant, Notes, PaymentType,
        /// Category, MultiCapture, TIN, InvoiceNumber) into flat flags on the DTO, with a null
        /// guard on each section.
        /// </summary>
        private void ProfileMapper()
        {
            // Worked case: Menu null sets all seven Menu flags to false. Merchant with Visible
            // true and Required false gives MerchantVisible true and MerchantRequired false. A
            // missing Notes section makes both Notes flags false.
            CreateMap<ProfileApiModel, Galdetec.App.DTO.Profile>()
                .ForMember(dest => dest.MenuCaptureVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        // A missing Menu block hides every menu entry. Each flag below is false
                        // unless its section is present and set.
                        return src.Menu != null && src.Menu.Capture;
                    });
                })
                .ForMember(dest => dest.MenuTicketVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Menu != null && src.Menu.Tickets;
                    });
                })
                .ForMember(dest => dest.MenuMileageVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Menu != null && src.Menu.Mileage;
                    });
                })
                .ForMember(dest => dest.MenuManuallyVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Menu != null && src.Menu.Manually;
                    });
                })
                .ForMember(dest => dest.MenuReportVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Menu != null && src.Menu.Reports;
                    });
                })
                .ForMember(dest => dest.MenuCreateFastReportVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Menu != null && src.Menu.CreateFastReport;
                    });
                })
                .ForMember(dest => dest.MenuBotVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Menu != null && src.Menu.Bot;
                    });
                })
                .ForMember(dest => dest.MerchantVisible, opt =>
                {
                    // Each Visible and Required pair reads the same section. If the section is
                    // missing, the && short-circuits and the field is never read.
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Merchant != null && src.Merchant.Visible;
                    });
                })
                .ForMember(dest => dest.MerchantRequired, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Merchant != null && src.Merchant.Required;
                    });
                })
                .ForMember(dest => dest.NotesVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Notes != null && src.Notes.Visible;
                    });
                })
                .ForMember(dest => dest.NotesRequired, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Notes != null && src.Notes.Required;
                    });
                })
                .ForMember(dest => dest.PaymentTypeVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.PaymentType != null && src.PaymentType.Visible;
                    });
                })
                .ForMember(dest => dest.PaymentTypeRequired, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.PaymentType != null && src.PaymentType.Required;
                    });
                })
                .ForMember(dest => dest.CategoryVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Category != null && src.Category.Visible;
                    });
                })
                .ForMember(dest => dest.CategoryRequired, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Category != null && src.Category.Required;
                    });
                })
                .ForMember(dest => dest.CategoryMode, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        // Without a Category block the mode falls back to 0.
                        return (src.Category != null) ? src.Category.Mode : 0;
                    });
                })
                .ForMember(dest => dest.MultiCapture, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        // MultiCapture only has its Visible flag mapped. A missing section gives
                        // false.
                        return src.MultiCapture != null && src.MultiCapture.Visible;
                    });
                })
                .ForMember(dest => dest.NewFeature, opt =>
                {
                    // The value is returned as it is. Any conversion of its type is left to the
                    // NewFeature map registered further down.
                    opt.MapFrom((src, dest) =>
                    {
                        return src.NewFeature;
                    });
                })
                .ForMember(dest => dest.TINVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        // This ternary has the same effect as the && form used above: a missing
                        // TIN section gives false.
                        return (src.TIN != null) ? src.TIN.Visible : false;
                    });
                })
                .ForMember(dest => dest.TINRequired, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return (src.TIN != null) ? src.TIN.Required : false;
                    });
                })
                .ForMember(dest => dest.InvoiceNumberVisible, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        // The invoice number flags follow the same pattern: false unless the
                        // section is present and set.
                        return (src.InvoiceNumber != null) ? src.InvoiceNumber.Visible : false;
                    });
                })
                .ForMember(dest => dest.InvoiceNumberRequired, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return (src.InvoiceNumber != null) ? src.InvoiceNumber.Required : false;
                    });
                });

            // Nested profile types have full names because the same short names exist in both the
            // DTO and Http.Models namespaces.
            CreateMap<Galdetec.Service.Http.Models.UserToDelegate, Galdetec.App.DTO.UserToDelegate>();
            CreateMap<Galdetec.Service.Http.Models.AdviceElement, Galdetec.App.DTO.AdviceElement>();
            CreateMap<Galdetec.Service.Http.Models.NewFeature, Galdetec.App.DTO.NewFeature>();
            CreateMap<RecoverReportOptionsApiModel, Galdetec.App.DTO.RecoverReportOptions>();

            // Theme and style maps copy by name in both directions. The outgoing ones are
            // registered further down.
            CreateMap<ThemeApiModel, Theme>();
            CreateMap<StylePropertyApiModel, StyleProperty>();

            // This map is used when the token payload already has the API model's field names, so
            // no manual copying is needed.
            CreateMap<AuthSchemaApiModel, AuthSchema>();

            CreateMap<TokenResponse, AuthSchema>()
                .AfterMap((src, dest) =>
                {
                    // TokenResponse property names do not match the snake_case fields, so they are
                    // copied by hand. ExpiresIn is stored as its string form, for example 3600
                    // becomes "3600".
                    dest.access_token = src.AccessToken;
                    dest.expires_in = src.ExpiresIn.ToString();
                    dest.refresh_token = src.RefreshToken;
                    dest.token_type = src.TokenType;
                });
            // The same four fields are copied for the API-model form of the token data. Both
            // shapes of a token therefore hold identical values.
            CreateMap<TokenResponse, AuthSchemaApiModel>()
                .AfterMap((src, dest) =>
                {
                    dest.access_token = src.AccessToken;
                    dest.expires_in = src.ExpiresIn.ToString();
                    dest.refresh_token = src.RefreshToken;
                    dest.token_type = src.TokenType;
                });

            // A direct map from the impersonated user's API model to its DTO.
            CreateMap<ImpersonatedUserApiModel, App.DTO.ImpersonatedUser>();
            CreateMap<CompanySignInResponseApiModel, CompanySignInResponse>();
            CreateMap<UserToDelegateApiModel, Galdetec.App.DTO.UserToDelegate>();

            // The outgoing profile map has no configuration. The flat flags are copied only to
            // members with matching names and are not rebuilt into nested sections.
            CreateMap<Galdetec.App.DTO.Profile, ProfileApiModel>();
            CreateMap<Theme, ThemeApiModel>();
            CreateMap<StyleProperty, StylePropertyApiModel>();
            CreateMap<ImpersonatedUser, ImpersonatedUserApiModel>();

            // Goes straight to the stored entity type.
            CreateMap<ImpersonatedUserApiModel, Galdetec.App.Data.Entities.ImpersonatedUser>();
        }

        /// <summary>
        /// Maps notifications in both directions, plus a one-way outgoing map for device
        /// registration data.
        /// </summary>
        private void NotificationsMapper()
        {
            CreateMap<NotificationApiModel, Notification>();
            CreateMap<Device, DeviceApiModel>();
            CreateMap<Notification, NotificationApiModel>();
            // The PUT form of a notification is built from the same DTO by matching names.
            CreateMap<Notification, PutNotificationApiModel>();
        }

        /// <summary>
        /// Converts reference data such as categories, currencies, languages, payment types,
        /// routes, workflows, rules, projects and resources. Maps are registered in three groups:
        /// API to DTO, DTO to API, and API to entity.
        /// </summary>
        private void MastersMapper()
        {
            CreateMap<CategoryApiModel, Category>();
            CreateMap<CurrencyApiModel, Currency>();
            CreateMap<LanguageApiModel, Language>();
            CreateMap<PaymentTypeApiModel, PaymentType>();
            CreateMap<RouteApiModel, Route>();
            CreateMap<WorkflowApiModel, Workflow>();
            CreateMap<ReportRuleApiModel, ReportRule>();
            CreateMap<ProjectApiModel, Project>();
            CreateMap<ResourceApiModel, Resource>();

            // The non-generic response needs its own map. The open generic registration that
            // follows does not cover it.
            CreateMap<BaseApiResponseApiModel, BaseApiResponse>();
            // This open generic map covers every BaseApiResponseApiModel<T> to BaseApiResponse<T>.
            // It also needs a map for T itself.
            CreateMap(typeof(BaseApiResponseApiModel<>), typeof(BaseApiResponse<>));

            CreateMap<Category, CategoryApiModel>();
            CreateMap<Currency, CurrencyApiModel>();
            CreateMap<Language, LanguageApiModel>();
            CreateMap<PaymentType, PaymentTypeApiModel>();
            CreateMap<Route, RouteApiModel>();
            CreateMap<Workflow, WorkflowApiModel>();
            CreateMap<ReportRule, ReportRuleApiModel>();
            CreateMap<Project, ProjectApiModel>();
            CreateMap<Resource, ResourceApiModel>();

            CreateMap<LanguageApiModel, Galdetec.App.Data.Entities.Language>();
            CreateMap<CurrencyApiModel, Galdetec.App.Data.Entities.Currency>();
            CreateMap<CategoryApiModel, Galdetec.App.Data.Entities.Category>();
            CreateMap<PaymentTypeApiModel, Galdetec.App.Data.Entities.PaymentType>();
            CreateMap<RouteApiModel, Galdetec.App.Data.Entities.Route>();
            // Mileage groups are only mapped from the API to the entity. No DTO map is registered
            // for them in this method.
            CreateMap<MileageGroupApiModel, Galdetec.App.Data.Entities.MileageGroup>();
            CreateMap<WorkflowApiModel, Galdetec.App.Data.Entities.Workflow>();
            CreateMap<ReportRuleApiModel, Galdetec.App.Data.Entities.ReportRule>();
            CreateMap<ProjectApiModel, Galdetec.App.Data.Entities.Project>();
            CreateMap<ResourceApiModel, Galdetec.App.Data.Entities.Resource>();
        }

        /// <summary>
        /// Converts expenses, mileages, per-diem expenses, attached images, manual conciliations
        /// and itinerary rows. Incoming maps translate API states and stamp parent ids onto child
        /// rows. Outgoing maps rename members, set the validation flag, copy conciliated bank
        /// movements, and strip review suffixes from the ExternalId.
        /// </summary>
        private void ExpenseMapper()
        {
            // Worked case: an API mileage in state Ready with RepositoryId 42 gets State SyncReady
            // and Seed 42. Each state check is a separate if, and only one can match a given
            // value.
            CreateMap<MileageApiModel, Mileage>()
                .BeforeMap((src, dest) =>
                {
                    // BeforeMap sets State and Seed before members are mapped. A zero API state is
                    // treated as newly created. API states not listed here leave dest.State
                    // untouched by this block.
                    if (src.State == 0) dest.State = ExpenseStateEnum.SyncCreated;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.Uploading) dest.State = ExpenseStateEnum.SyncUploadingImage;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.Pending) dest.State = ExpenseStateEnum.SyncUploadImageCompleted;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.IncompleteOCR) dest.State = ExpenseStateEnum.SyncIncompleteOCR;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.NeedMetadata) dest.State = ExpenseStateEnum.SyncNeedsMetatada;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.Ready) dest.State = ExpenseStateEnum.SyncReady;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.Validating) dest.State = ExpenseStateEnum.SyncValidation;
                    // The API's RepositoryId is stored locally as Seed. The outgoing maps send
                    // Seed back as RepositoryId.
                    dest.Seed = src.RepositoryId;
                })
                .AfterMap((src, dest) => {
                    if (dest.DynamicFieldValues != null)
                    {
                        foreach (DynamicFieldValue dynamicFieldValue in dest.DynamicFieldValues)
                        {
                            // Child values have no id of their own from the API. Each one is
                            // stamped with the parent's ExternalId after the collections have been
                            // mapped. A null collection is skipped.
                            dynamicFieldValue.ExternalId = src.ExternalId;
                        }
                    }
                    if (dest.MileageItinerary != null)
                    {
                        foreach (MileageItinerary itinerary in dest.MileageItinerary)
                        {
                            // Itinerary rows are linked to their mileage through
                            // MileageExternalId, set here from the parent.
                            itinerary.MileageExternalId = src.ExternalId;
                        }
                    }
                });
            // Per-diem expenses and items copy members by name. Any item collections inside them
            // are converted with the item map.
            CreateMap<PerDiemItemApiModel, PerDiemItem>();
            CreateMap<PerDiemExpenseApiModel, PerDiemExpense>();
            // Expenses use the same BeforeMap table as mileages. Their AfterMap stamps only the
            // dynamic field values, since there is no itinerary here.
            CreateMap<ExpenseApiModel, Expense>()
                .BeforeMap((src, dest) =>
                {
                    // This is the same state translation as for mileages. Both tables must list
                    // the same API states.
                    if (src.State == 0) dest.State = ExpenseStateEnum.SyncCreated;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.Uploading) dest.State = ExpenseStateEnum.SyncUploadingImage;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.Pending) dest.State = ExpenseStateEnum.SyncUploadImageCompleted;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.IncompleteOCR) dest.State = ExpenseStateEnum.SyncIncompleteOCR;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.NeedMetadata) dest.State = ExpenseStateEnum.SyncNeedsMetatada;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.Ready) dest.State = ExpenseStateEnum.SyncReady;
                    if (src.State == Galdetec.Service.Http.Enum.ExpenseStateEnum.Validating) dest.State = ExpenseStateEnum.SyncValidation;
                    dest.Seed = src.RepositoryId;
                })
                .AfterMap((src, dest) => {
                    if (dest.DynamicFieldValues != null)
                    {
                        foreach (DynamicFieldValue dynamicFieldValue in dest.DynamicFieldValues)
                        {
                            dynamicFieldValue.ExternalId = src.ExternalId;
                        }
                    }
                });

            CreateMap<AttachedImageApiModel, AttachedImage>()
                .ForMember(dest => dest.ExternalId, opt => {
                    opt.MapFrom((src, dest) =>
                    {
                        // The API's image Id is the local ExternalId. The reverse map at 888 swaps
                        // them back.
                        return src.Id;
                    });
                });
            // Manual conciliations and itinerary rows copy members by name. The itinerary rows of
            // a mileage are then relinked in the mileage AfterMap.
            CreateMap<ManualConciliationApiModel, ManualConciliation>();
            CreateMap<MileageItineraryApiModel, MileageItinerary>();

            // Worked case: an expense in SyncValidation sends IsValidating true, while one in
            // SyncReady sends false. The ExternalId is rewritten only when IsToReview is set;
            // otherwise the by-name value is kept.
            CreateMap<Expense, PutExpenseApiModel>()
                .AfterMap((src, dest) =>
                {
                    // Only these two local states tell the API that validation is in progress.
                    // Every other state sends false.
                    dest.IsValidating = src.State == Galdetec.App.DTO.Enum.ExpenseStateEnum.SyncUploadImageCompleted ||
                                        src.State == Galdetec.App.DTO.Enum.ExpenseStateEnum.SyncValidation;

                    if (src.IsToReview)
                    {
                        // When the expense is under review, the local ExternalId carries a
                        // "-ToReview" suffix and may also end in "-" plus the profile id. Both are
                        // removed before sending, so the API receives the id it issued. Example:
                        // "abc-12-ToReview" with IdProfile 12 becomes "abc-12" after this split
                        // and then "abc". If there is no "-ToReview", the split returns the whole
                        // string unchanged.
                        var externalId = Regex.Split(src.ExternalId, "-ToReview")[0];

                        // The profile segment is removed only when it is the final part of the id.
                        // An id such as "abc-12x" with IdProfile 12 is left as it is.
                        if (externalId.EndsWith("-" + src.IdProfile.ToString()))
                        {
                            // Only the trailing dash and profile id are removed.
                            dest.ExternalId = externalId.Substring(0, externalId.Length - ("-" + src.IdProfile.ToString()).Length);
                        }
                        else
                        {
                            // With no profile suffix, the id is sent as it stands after the
                            // "-ToReview" split.
                            dest.ExternalId = externalId;
                        }

                    }

                    //Actions performed on other maps need to be configured here as is is not possible to correctly chain map calls
                    dest.ConciliatedBankMovements = src.ConciliatedWithBankMovementsExternalIds;
                });
            // Manual expenses send the local Seed as RepositoryId. They also copy the conciliated
            // bank movement ids, like the other outgoing expense maps.
            CreateMap<Expense, PostManualExpenseApiModel>()
                .ForMember(dest => dest.RepositoryId, opt => {
                    opt.MapFrom((src, dest) =>
                    {
                        // The local Seed is sent as the API's RepositoryId.
                        return src.Seed;
                    });
                })
                .AfterMap((src, dest) =>
                {
                    //Actions performed on other maps need to be configured here as is is not possible to correctly chain map calls
                    dest.ConciliatedBankMovements = src.ConciliatedWithBankMovementsExternalIds;
                });
            // Images to reconcile copy members by name.
            CreateMap<ImageToReconcile, ImageToReconcileApiModel>();
            // This is the same conciliated bank movements copy as the other outgoing expense maps,
            // with no other custom members.
            CreateMap<Expense, PostManualReconciliationExpenseApiModel>()
                .AfterMap((src, dest) =>
                {
                    //Actions performed on other maps need to be configured here as is is not possible to correctly chain map calls
                    dest.ConciliatedBankMovements = src.ConciliatedWithBankMovementsExternalIds;
                });

            // Outgoing mileages send Seed as RepositoryId. Unlike expenses, they set no validation
            // flag and no bank movements.
            CreateMap<Mileage, PutMileageApiModel>()
                .ForMember(dest => dest.RepositoryId, opt => {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Seed;
                    });
                })
                .AfterMap((src, dest) =>
                {
                    if (src.IsToReview)
                    {
                        // This is the same id stripping as in the Expense to PutExpenseApiModel
                        // map. Example: "m7-3-ToReview" with IdProfile 3 becomes "m7". Keep the
                        // three copies in step if the suffix format changes.
                        var externalId = Regex.Split(src.ExternalId, "-ToReview")[0];

                        if (externalId.EndsWith("-" + src.IdProfile.ToString()))
                        {
                            dest.ExternalId = externalId.Substring(0, externalId.Length - ("-" + src.IdProfile.ToString()).Length);
                        }
                        else
                        {
                            // With no profile suffix, the split result is sent unchanged.
                            dest.ExternalId = externalId;
                        }
                    }
                });
            // Outgoing per-diem items are copied by name. This map is used for ExpensePerDiemItems
            // in the two per-diem expense maps below.
            CreateMap<PerDiemItem, PerDiemItemApiModel>();
            // For a new per-diem expense, the API's Reason comes from the local Provider and its
            // Description from Notes. The policy destination, items and dates are all read from
            // the nested PerDiem object.
            CreateMap<Expense, PostPerDiemExpenseApiModel>()
                .ForMember(dest => dest.Reason, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Provider;
                    });
                })
                .ForMember(dest => dest.PerDiemPolicyDestinationId, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        // PerDiem must be non-null for per-diem expenses. Every member below reads
                        // it directly.
                        return src.PerDiem.PolicyDestinationId;
                    });
                })
                .ForMember(dest => dest.Description, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Notes;
                    });
                })
                .ForMember(dest => dest.ExpensePerDiemItems, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        // The per-diem items come from the nested PerDiem object, not from the
                        // expense itself.
                        return src.PerDiem.Items;
                    });
                })
                .ForMember(dest => dest.StartDate, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.PerDiem.StartDate;
                    });
                })
                .ForMember(dest => dest.EndDate, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.PerDiem.EndDate;
                    });
                });

            // The PUT variant reuses the same member mapping as the POST map. It also strips the
            // review suffixes from the ExternalId when IsToReview is set.
            CreateMap<Expense, PutPerDiemExpenseApiModel>()
                .ForMember(dest => dest.Reason, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Provider;
                    });
                })
                .ForMember(dest => dest.PerDiemPolicyDestinationId, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.PerDiem.PolicyDestinationId;
                    });
                })
                .ForMember(dest => dest.Description, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.Notes;
                    });
                })
                .ForMember(dest => dest.ExpensePerDiemItems, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.PerDiem.Items;
                    });
                })
                .ForMember(dest => dest.StartDate, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.PerDiem.StartDate;
                    });
                })
                .ForMember(dest => dest.EndDate, opt =>
                {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.PerDiem.EndDate;
                    });
                })
                .AfterMap((src, dest) =>
                {
                    if (src.IsToReview)
                    {
                        // This is the same id stripping as for expenses and mileages. Any change
                        // to the "-ToReview" or profile suffix format must be made in all three
                        // places.
                        var externalId = Regex.Split(src.ExternalId, "-ToReview")[0];

                        if (externalId.EndsWith("-" + src.IdProfile.ToString()))
                        {
                            dest.ExternalId = externalId.Substring(0, externalId.Length - ("-" + src.IdProfile.ToString()).Length);
                        }
                        else
                        {
                            dest.ExternalId = externalId;
                        }
                    }
                });

            // This reverses the incoming image map: the local ExternalId goes out as the API's
            // image Id.
            CreateMap<AttachedImage, AttachedImageApiModel>()
                .ForMember(dest => dest.Id, opt => {
                    opt.MapFrom((src, dest) =>
                    {
                        return src.ExternalId;
                    });
                });
            // Manual conciliations and itinerary rows go back to the API by matching names, with
            // no parent id handling.
            CreateMap<ManualConciliation, ManualConciliationApiModel>();
            CreateMap<MileageItinerary, MileageItineraryApiModel>();
        }
    }
}
