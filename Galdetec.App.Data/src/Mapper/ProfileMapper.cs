/*
 * Translates profile settings and their child records between the transfer objects and the stored
 * entities, with one method for each direction and type. The two profile methods carry most of the
 * logic. They copy each column, rebuild the UserGroup ids as new lists, cast the two enums to and
 * from int, and flatten the optional NewFeature into three string columns on the way in and
 * rebuild it on the way out. Child collections go through private helpers. On the way back,
 * delegated users come from an IUsersToDelegateRepository rather than from the entity. Profile and
 * StyleProperty also pass through a pair of private helpers that copy the five sync fields after
 * the main initializer has run.
 */
using Galdetec.App.Core.Synchronization;
using Galdetec.App.Data.Entities;
using Galdetec.App.Data.Repositories.Interfaces;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.Data.Mapper
{
    /// <summary>
    /// Converts profile settings and related records between transfer objects and stored records.
    /// Every public method returns null for null input.
    /// </summary>
    public static class ProfileMapper
    {
        /// <summary>
        /// Builds a stored profile from a transfer profile. Null collections become empty lists,
        /// and a missing NewFeature leaves the three feature columns null.
        /// </summary>
        public static Galdetec.App.Data.Entities.Profile ProfileDTOToEntity(Galdetec.App.DTO.Profile dto)
        {
            // The check comes before any helper runs, so a null DTO allocates no lists and builds
            // no child entities.
            if (dto == null)
            {
                // The cast only gives the null literal a type and has no effect at run time.
                return (Galdetec.App.Data.Entities.Profile)null;
            }

            // The enums UserType and DeleteReportsMode are stored as plain ints and cast back on
            // read, so renumbering an enum member changes how existing rows are read.
            Galdetec.App.Data.Entities.Profile entity = new Galdetec.App.Data.Entities.Profile()
            {
                AllowRequestApprovalWithUnconciliedExpenses = dto.AllowRequestApprovalWithUnconciliedExpenses,
                AvailableCredits = dto.AvailableCredits,
                CanEditExpense = dto.CanEditExpense,
                CardPaymentsReconciliationActive = dto.CardPaymentsReconciliationActive,
                CategoryKmId = dto.CategoryKmId,
                CategoryRequired = dto.CategoryRequired,
                CategoryVisible = dto.CategoryVisible,
                CategoryMode = dto.CategoryMode,
                CloseSession = dto.CloseSession,
                ConciliationActive = dto.ConciliationActive,
                CreatedAt = dto.CreatedAt,
                CurrencyId = dto.CurrencyId,
                DefaultWorkflowId = dto.DefaultWorkflowId,
                DefaultAdvanceWorkflowId = dto.DefaultAdvanceWorkflowId,
                DelegationActive = dto.DelegationActive,
                Email = dto.Email,
                FilterableWorkflows = dto.FilterableWorkflows,
                GroupKmId = dto.GroupKmId,
                GroupKmActive = dto.GroupKmActive,
                HasCert = dto.HasCert,
                HasCustomReportName = dto.HasCustomReportName,
                ReportNameEditable = dto.ReportNameEditable,
                HasReportsGaldetecPeriods = dto.HasReportsGaldetecPeriods,
                IdMaster = dto.IdMaster,
                Id = dto.Id,
                Logo = dto.Logo,
                MenuBotVisible = dto.MenuBotVisible,
                MenuCaptureVisible = dto.MenuCaptureVisible,
                MenuCreateFastReportVisible = dto.MenuCreateFastReportVisible,
                MenuManuallyVisible = dto.MenuManuallyVisible,
                MenuMileageVisible = dto.MenuMileageVisible,
                MenuReportVisible = dto.MenuReportVisible,
                MenuTicketVisible = dto.MenuTicketVisible,
                MerchantRequired = dto.MerchantRequired,
                MerchantVisible = dto.MerchantVisible,
                MultiCapture = dto.MultiCapture,
                NotesRequired = dto.NotesRequired,
                NotesVisible = dto.NotesVisible,
                PaymentTypeId = dto.PaymentTypeId,
                PaymentTypeKmId = dto.PaymentTypeKmId,
                PaymentTypeRequired = dto.PaymentTypeRequired,
                PaymentTypeVisible = dto.PaymentTypeVisible,
                ReportRulesActive = dto.ReportRulesActive,
                TimeZone = dto.TimeZone,
                TotalCredits = dto.TotalCredits,
                UserGroup = dto.UserGroup != null ? dto.UserGroup.ToList() : new List<int>(),
                UserLogin = dto.UserLogin,
                UserName = dto.UserName,
                UserType = (int)dto.UserType,
                AllowReviewReportWithoutReceipts = dto.AllowReviewReportWithoutReceipts,
                DeleteReportsMode = (int)dto.DeleteReportsMode,
                CustomVATsEnabled = dto.CustomVATsEnabled,
                CustomVATsActive = dto.CustomVATsActive,
                CustomVATsRequiredInfo = dto.CustomVATsRequiredInfo,
                UsersToDelegate = MapUsersToDelegateDTOToEntity(dto.UsersToDelegate),
                MulticaptureCertified = dto.MulticaptureCertified,
                ColorModeEnabled = dto.ColorModeEnabled,
                AdviceElements = MapAdviceElementsDTOToEntity(dto.AdviceElements),
                HaveToUseInternalCamera = dto.HaveToUseInternalCamera,
                FeatureImageUrl = dto.NewFeature?.ImageUrl,
                FeatureTitleLiteral = dto.NewFeature?.TitleLiteral,
                FeatureBodyLiteral = dto.NewFeature?.BodyLiteral,
                ShowMenuAdvances = dto.ShowMenuAdvances,
                CanCreateAdvances = dto.CanCreateAdvances,
                ShowButtonReportCreate = dto.ShowButtonReportCreate,
                ShowButtonDigitalExpenseCreate = dto.ShowButtonDigitalExpenseCreate,
                EULAAccepted = dto.EULAAccepted,
                AdvanceMaxAmount = dto.AdvanceMaxAmount,
                AdvanceRecomendedDailyAmount = dto.AdvanceRecomendedDailyAmount,
                TINRequired = dto.TINRequired,
                TINVisible = dto.TINVisible,
                InvoiceNumberRequired = dto.InvoiceNumberRequired,
                InvoiceNumberVisible = dto.InvoiceNumberVisible,
                HasAmountTravelDay = dto.HasAmountTravelDay,
                Miles = dto.Miles,
                PerDiemEnabled = dto.PerDiemEnabled,
                CanDeleteReport = dto.CanDeleteReport,
                PerDiemCategoryId = dto.PerDiemCategoryId,
                PerDiemDefaultPolicyId = dto.PerDiemDefaultPolicyId,
                DigitalSignatureEnabled = dto.DigitalSignatureEnabled,
                CancelBPOProcessEnabled = dto.CancelBPOProcessEnabled,
                ShowCustomCompanyInternalInformation = dto.ShowCustomCompanyInternalInformation,
                ElectronicSignatureEnabled = dto.ElectronicSignatureEnabled,
                ElectronicSignatureCustomMessage = dto.ElectronicSignatureCustomMessage,
                ElectronicSignatureApplyToAllWorkflows = dto.ElectronicSignatureApplyToAllWorkflows,
                ReconciliationV3Enabled = dto.ReconciliationV3Enabled,
                NestedFieldsEnabled = dto.NestedFieldsEnabled
            };

            // Copies the sync bookkeeping after the initializer, so these five fields always come
            // from the transfer object.
            BaseModelToSynchronizableDataEntity(dto, entity);

            // The returned entity holds its own collections. UserGroup is a fresh list from
            // ToList, and UsersToDelegate and AdviceElements are new lists of new objects built by
            // the helpers, so changing the DTO's collections afterwards does not change the
            // entity.
            return entity;
        }

        /// <summary>
        /// Builds a transfer profile from a stored one. Delegated users are read through the
        /// repository by IdMaster, not taken from the entity, so a null repository yields an empty
        /// list.
        /// </summary>
        public static Galdetec.App.DTO.Profile ProfileEntityToDTO(Galdetec.App.Data.Entities.Profile entity, IUsersToDelegateRepository usersToDelegateRepository)
        {
            // A null entity returns before the repository is queried. After this point the enum
            // casts accept any stored int. For example, a stored UserType of 9 with no matching
            // member becomes an undefined UserTypeEnum value rather than an error, because a C#
            // enum cast does not check that the value is defined.
            if (entity == null)
            {
                return (Galdetec.App.DTO.Profile)null;
            }

            // AdviceElements is not set here, so a profile read back from storage carries no
            // advice elements from this method.
            Galdetec.App.DTO.Profile profile = new Galdetec.App.DTO.Profile()
            {
                AllowRequestApprovalWithUnconciliedExpenses = entity.AllowRequestApprovalWithUnconciliedExpenses,
                AvailableCredits = entity.AvailableCredits,
                CanEditExpense = entity.CanEditExpense,
                CardPaymentsReconciliationActive = entity.CardPaymentsReconciliationActive,
                CategoryKmId = entity.CategoryKmId,
                CategoryRequired = entity.CategoryRequired,
                CategoryVisible = entity.CategoryVisible,
                CategoryMode = entity.CategoryMode,
                CloseSession = entity.CloseSession,
                ConciliationActive = entity.ConciliationActive,
                CreatedAt = entity.CreatedAt,
                CurrencyId = entity.CurrencyId,
                DefaultWorkflowId = entity.DefaultWorkflowId,
                DefaultAdvanceWorkflowId = entity.DefaultAdvanceWorkflowId,
                DelegationActive = entity.DelegationActive,
                Email = entity.Email,
                FilterableWorkflows = entity.FilterableWorkflows,
                GroupKmId = entity.GroupKmId,
                GroupKmActive = entity.GroupKmActive,
                HasCert = entity.HasCert,
                HasCustomReportName = entity.HasCustomReportName,
                ReportNameEditable = entity.ReportNameEditable,
                HasReportsGaldetecPeriods = entity.HasReportsGaldetecPeriods,
                Id = entity.Id,
                IdMaster = entity.IdMaster,
                Logo = entity.Logo,
                MenuBotVisible = entity.MenuBotVisible,
                MenuCaptureVisible = entity.MenuCaptureVisible,
                MenuCreateFastReportVisible = entity.MenuCreateFastReportVisible,
                MenuManuallyVisible = entity.MenuManuallyVisible,
                MenuMileageVisible = entity.MenuMileageVisible,
                MenuReportVisible = entity.MenuReportVisible,
                MenuTicketVisible = entity.MenuTicketVisible,
                MerchantRequired = entity.MerchantRequired,
                MerchantVisible = entity.MerchantVisible,
                MultiCapture = entity.MultiCapture,
                NotesRequired = entity.NotesRequired,
                NotesVisible = entity.NotesVisible,
                PaymentTypeId = entity.PaymentTypeId,
                PaymentTypeKmId = entity.PaymentTypeKmId,
                PaymentTypeRequired = entity.PaymentTypeRequired,
                PaymentTypeVisible = entity.PaymentTypeVisible,
                ReportRulesActive = entity.ReportRulesActive,
                TimeZone = entity.TimeZone,
                TotalCredits = entity.TotalCredits,
                UserGroup = entity.UserGroup != null ? (IEnumerable<int>)new List<int>(entity.UserGroup) : (IEnumerable<int>)new List<int>(),
                UserLogin = entity.UserLogin,
                UserName = entity.UserName,
                UserType = (UserTypeEnum)entity.UserType,
                AllowReviewReportWithoutReceipts = entity.AllowReviewReportWithoutReceipts,
                DeleteReportsMode = (DeleteReportsMode)entity.DeleteReportsMode,
                CustomVATsEnabled = entity.CustomVATsEnabled,
                CustomVATsActive = entity.CustomVATsActive,
                CustomVATsRequiredInfo = entity.CustomVATsRequiredInfo,
                UsersToDelegate = MapUsersToDelegateEntityToDTO(entity.IdMaster, usersToDelegateRepository),
                MulticaptureCertified = entity.MulticaptureCertified,
                ColorModeEnabled = entity.ColorModeEnabled,
                HaveToUseInternalCamera = entity.HaveToUseInternalCamera,
                NewFeature = NewFeaturesEntityToDTO(entity.FeatureImageUrl, entity.FeatureTitleLiteral, entity.FeatureBodyLiteral),
                ShowMenuAdvances = entity.ShowMenuAdvances,
                CanCreateAdvances = entity.CanCreateAdvances,
                ShowButtonReportCreate = entity.ShowButtonReportCreate,
                ShowButtonDigitalExpenseCreate = entity.ShowButtonDigitalExpenseCreate,
                EULAAccepted = entity.EULAAccepted,
                AdvanceMaxAmount = entity.AdvanceMaxAmount,
                AdvanceRecomendedDailyAmount = entity.AdvanceRecomendedDailyAmount,
                TINRequired = entity.TINRequired,
                TINVisible = entity.TINVisible,
                InvoiceNumberRequired = entity.InvoiceNumberRequired,
                InvoiceNumberVisible = entity.InvoiceNumberVisible,
                HasAmountTravelDay = entity.HasAmountTravelDay,
                Miles = entity.Miles,
                PerDiemEnabled = entity.PerDiemEnabled,
                CanDeleteReport = entity.CanDeleteReport,
                PerDiemCategoryId = entity.PerDiemCategoryId,
                PerDiemDefaultPolicyId = entity.PerDiemDefaultPolicyId,
                DigitalSignatureEnabled = entity.DigitalSignatureEnabled,
                CancelBPOProcessEnabled = entity.CancelBPOProcessEnabled,
                ShowCustomCompanyInternalInformation = entity.ShowCustomCompanyInternalInformation,
                ElectronicSignatureEnabled = entity.ElectronicSignatureEnabled,
                ElectronicSignatureCustomMessage = entity.ElectronicSignatureCustomMessage,
                ElectronicSignatureApplyToAllWorkflows = entity.ElectronicSignatureApplyToAllWorkflows,
                ReconciliationV3Enabled = entity.ReconciliationV3Enabled,
                NestedFieldsEnabled = entity.NestedFieldsEnabled
            };

            // Restores the sync bookkeeping that the initializer above does not cover.
            SynchronizableDataEntityToBaseModel(entity, profile);

            // A round trip does not return the same shape it started with. A DTO whose NewFeature
            // was null is stored as three null columns and comes back with a NewFeature object
            // whose three properties are null. Its advice elements come back as nothing at all,
            // because the initializer does not set them. UserGroup comes back as a new List, so
            // the caller can edit the returned groups without touching the entity.
            return profile;
        }

        /// <summary>
        /// Maps a style key/value pair. IdRepository is read through the BaseModel cast.
        /// </summary>
        public static Galdetec.App.Data.Entities.StyleProperty StylePropertyDTOToEntity(Galdetec.App.DTO.StyleProperty dto)
        {
            if (dto == null)
            {
                return (Galdetec.App.Data.Entities.StyleProperty)null;
            }

            // Id is set directly and IdRepository through a BaseModel cast. The same dto is later
            // passed as a BaseModel to the sync helper, so both steps depend on the DTO
            // StyleProperty deriving from BaseModel.
            Galdetec.App.Data.Entities.StyleProperty entity = new Galdetec.App.Data.Entities.StyleProperty()
            {
                Id = dto.Id,
                IdRepository = ((BaseModel)dto).IdRepository,
                Key = dto.Key,
                Value = dto.Value
            };

            // Adds IdProfile, IsRemoved, Persist, SyncState and UpdatedAt, none of which the
            // initializer above sets, so running this step before or after the initializer gives
            // the same entity.
            BaseModelToSynchronizableDataEntity(dto, entity);

            return entity;
        }

        /// <summary>
        /// The reverse of StylePropertyDTOToEntity, also setting IdRepository through the BaseModel
        /// cast.
        /// </summary>
        public static Galdetec.App.DTO.StyleProperty StylePropertyEntityToDTO(Galdetec.App.Data.Entities.StyleProperty entity)
        {
            if (entity == null)
            {
                return (Galdetec.App.DTO.StyleProperty)null;
            }

            // Only Id is set in the initializer. The other members are assigned as separate
            // statements below, which produces the same object as setting them inside it.
            Galdetec.App.DTO.StyleProperty style = new Galdetec.App.DTO.StyleProperty()
            {
                Id = entity.Id
            };
            ((BaseModel)style).IdRepository = entity.IdRepository;
            style.Key = entity.Key;
            style.Value = entity.Value;

            // Runs last, so the DTO leaves with the stored SyncState, UpdatedAt, IdProfile,
            // IsRemoved and Persist on top of the key and value copied above.
            SynchronizableDataEntityToBaseModel(entity, style);

            return style;
        }

        /// <summary>
        /// Copies only the group id and the profile id. No sync helper is called here, so none of
        /// the five sync fields moves in either direction for user groups.
        /// </summary>
        public static Galdetec.App.Data.Entities.UserGroup UserGroupDTOToEntity(Galdetec.App.DTO.UserGroup dto)
        {
            if (dto == null)
            {
                return (Galdetec.App.Data.Entities.UserGroup)null;
            }

            return new Galdetec.App.Data.Entities.UserGroup()
            {
                GroupId = dto.GroupId,
                ProfileId = dto.ProfileId
            };
        }

        /// <summary>
        /// Mirror of UserGroupDTOToEntity: a round trip keeps GroupId and ProfileId and carries
        /// nothing else.
        /// </summary>
        public static Galdetec.App.DTO.UserGroup UserGroupEntityToDTO(Galdetec.App.Data.Entities.UserGroup entity)
        {
            if (entity == null)
            {
                return (Galdetec.App.DTO.UserGroup)null;
            }

            return new Galdetec.App.DTO.UserGroup()
            {
                GroupId = entity.GroupId,
                ProfileId = entity.ProfileId
            };
        }

        /// <summary>
        /// Copies every advice field, including the two delegation flags.
        /// </summary>
        public static Galdetec.App.Data.Entities.AdviceElement AdviceElementDTOToEntity(Galdetec.App.DTO.AdviceElement dto)
        {
            if (dto == null)
            {
                return (Galdetec.App.Data.Entities.AdviceElement)null;
            }

            // A new entity is created on every call, so the list built by
            // MapAdviceElementsDTOToEntity shares no instances with the DTO list it came from. No
            // Id or sync fields are set, and ProfileId together with AdviceId is all that links
            // the entity back.
            return new Galdetec.App.Data.Entities.AdviceElement()
            {
                ProfileId = dto.ProfileId,
                AdviceId = dto.AdviceId,
                OrderNumber = dto.OrderNumber,
                Title = dto.Title,
                Text = dto.Text,
                ImageUrl = dto.ImageUrl,
                ImageNameAndVersion = dto.ImageNameAndVersion,
                SecondsShowing = dto.SecondsShowing,
                DelegationOnly = dto.DelegationOnly,
                DelegationBackOnly = dto.DelegationBackOnly
            };
        }

        /// <summary>
        /// Copies every advice field, including the two delegation flags.
        /// </summary>
        public static Galdetec.App.DTO.AdviceElement AdviceElementEntityToDTO(Galdetec.App.Data.Entities.AdviceElement entity)
        {
            if (entity == null)
            {
                return (Galdetec.App.DTO.AdviceElement)null;
            }

            // Nothing else in this class calls this method, which is why ProfileEntityToDTO leaves
            // its profile's advice elements unset.
            return new Galdetec.App.DTO.AdviceElement()
            {
                ProfileId = entity.ProfileId,
                AdviceId = entity.AdviceId,
                OrderNumber = entity.OrderNumber,
                Title = entity.Title,
                Text = entity.Text,
                ImageUrl = entity.ImageUrl,
                ImageNameAndVersion = entity.ImageNameAndVersion,
                SecondsShowing = entity.SecondsShowing,
                DelegationOnly = entity.DelegationOnly,
                DelegationBackOnly = entity.DelegationBackOnly
            };
        }

        /// <summary>
        /// Copies all thirteen permission properties one to one, split between an approved-report
        /// group and a pending-report group. A property added to either class must be added here
        /// and in RecoverReportOptionsEntityToDTO, or it is lost on a round trip. No Id and no sync
        /// fields are copied.
        /// </summary>
        public static Galdetec.App.Data.Entities.RecoverReportOptions RecoverReportOptions_DTO_To_Entity(DTO.RecoverReportOptions dto)
        {
            if (dto == null)
            {
                return (Galdetec.App.Data.Entities.RecoverReportOptions)null;
            }

            return new Galdetec.App.Data.Entities.RecoverReportOptions()
            {
                CanRecoverApprovedReport = dto.CanRecoverApprovedReport,
                CanEditHeaderFromApproved = dto.CanEditHeaderFromApproved,
                CanAddReceiptFromApproved = dto.CanAddReceiptFromApproved,
                CanEditReceiptFromApproved = dto.CanEditReceiptFromApproved,
                CanRemoveReceiptFromApproved = dto.CanRemoveReceiptFromApproved,
                CanDeleteReportFromPending = dto.CanDeleteReportFromPending,
                CanModifyAdvanceFromApproved = dto.CanModifyAdvanceFromApproved,
                CanRecoverPendingReport = dto.CanRecoverPendingReport,
                CanEditHeaderFromPending = dto.CanEditHeaderFromPending,
                CanAddReceiptFromPending = dto.CanAddReceiptFromPending,
                CanEditReceiptFromPending = dto.CanEditReceiptFromPending,
                CanRemoveReceiptFromPending = dto.CanRemoveReceiptFromPending,
                CanModifyAdvanceFromPending = dto.CanModifyAdvanceFromPending,
            };
        }

        /// <summary>
        /// Field-for-field reverse of RecoverReportOptions_DTO_To_Entity, with the same thirteen
        /// properties in the same order, so a missing one shows up when the two lists are compared
        /// line by line.
        /// </summary>
        public static Galdetec.App.DTO.RecoverReportOptions RecoverReportOptionsEntityToDTO(Galdetec.App.Data.Entities.RecoverReportOptions entity)
        {
            if (entity == null)
            {
                return (Galdetec.App.DTO.RecoverReportOptions)null;
            }

            return new Galdetec.App.DTO.RecoverReportOptions()
            {
                CanRecoverApprovedReport = entity.CanRecoverApprovedReport,
                CanEditHeaderFromApproved = entity.CanEditHeaderFromApproved,
                CanAddReceiptFromApproved = entity.CanAddReceiptFromApproved,
                CanEditReceiptFromApproved = entity.CanEditReceiptFromApproved,
                CanRemoveReceiptFromApproved = entity.CanRemoveReceiptFromApproved,
                CanDeleteReportFromPending = entity.CanDeleteReportFromPending,
                CanModifyAdvanceFromApproved = entity.CanModifyAdvanceFromApproved,
                CanRecoverPendingReport = entity.CanRecoverPendingReport,
                CanEditHeaderFromPending = entity.CanEditHeaderFromPending,
                CanAddReceiptFromPending = entity.CanAddReceiptFromPending,
                CanEditReceiptFromPending = entity.CanEditReceiptFromPending,
                CanRemoveReceiptFromPending = entity.CanRemoveReceiptFromPending,
                CanModifyAdvanceFromPending = entity.CanModifyAdvanceFromPending,
            };
        }

        /// <summary>
        /// Always returns an instance, even when all three values are null. Callers therefore never
        /// receive a null NewFeature from ProfileEntityToDTO.
        /// </summary>
        public static NewFeature NewFeaturesEntityToDTO(string newFeatureImage, string newFeatureTitle, string newFeatureBody)
        {
            // The arguments are not checked. Three nulls produce an object whose three properties
            // are null, and ProfileDTOToEntity later turns that object back into three null
            // columns through its null-conditional reads. A profile stored without a feature
            // therefore reads back as an empty feature object and is stored again unchanged.
            return new NewFeature()
            {
                ImageUrl = newFeatureImage,
                TitleLiteral = newFeatureTitle,
                BodyLiteral = newFeatureBody,
            };
        }

        #region private methods
        /// <summary>
        /// Shared sync fields. Both directions must list the same five members, or a field is lost
        /// on a round trip.
        /// </summary>
        private static void BaseModelToSynchronizableDataEntity(BaseModel dto, SynchronizableDataEntity entity)
        {
            // Writes straight into the entity passed in and returns nothing, so the caller's
            // object changes in place. In ProfileDTOToEntity this runs after the initializer, so
            // these values replace anything the initializer might set for the same members.
            entity.IdProfile = dto.IdProfile;
            entity.IsRemoved = dto.IsRemoved;
            entity.Persist = dto.Persist;
            entity.SyncState = dto.SyncState;
            entity.UpdatedAt = dto.UpdatedAt;
        }

        /// <summary>
        /// Mirror of BaseModelToSynchronizableDataEntity, writing into the DTO in place.
        /// ProfileEntityToDTO and StylePropertyEntityToDTO both call it as their last step before
        /// returning.
        /// </summary>
        private static void SynchronizableDataEntityToBaseModel(SynchronizableDataEntity entity, BaseModel dto)
        {
            dto.IdProfile = entity.IdProfile;
            dto.IsRemoved = entity.IsRemoved;
            dto.Persist = entity.Persist;
            dto.SyncState = entity.SyncState;
            dto.UpdatedAt = entity.UpdatedAt;
        }

        /// <summary>
        /// Returns an empty list for null input. ProfileId is not copied, so delegated users carry
        /// no owner until one is assigned elsewhere.
        /// </summary>
        private static IEnumerable<Entities.UserToDelegate> MapUsersToDelegateDTOToEntity(IEnumerable<DTO.UserToDelegate> usersToDelegateDTO)
        {
            // The list is allocated before the null check, so the method has a single return and
            // the profile entity's UsersToDelegate is never null.
            List<Entities.UserToDelegate> usersToDelegate = new List<Entities.UserToDelegate>();
            if (usersToDelegateDTO != null)
            {
                // Input order is kept and nothing is merged. Two DTOs with the same UserId and
                // DelegationType become two separate entities.
                foreach (DTO.UserToDelegate dto in usersToDelegateDTO)
                {
                    usersToDelegate.Add(new Entities.UserToDelegate()
                    {
                        UserId = dto.UserId,
                        DelegationType = dto.DelegationType
                    });
                }
            }
            return usersToDelegate;
        }

        /// <summary>
        /// The filter matches on ProfileId against the value passed in, which ProfileEntityToDTO
        /// supplies as IdMaster. Each result is copied into a new object, so the caller does not
        /// hold the repository's instances.
        /// </summary>
        private static IEnumerable<DTO.UserToDelegate> MapUsersToDelegateEntityToDTO(int idProfile, IUsersToDelegateRepository usersToDelegateRepository)
        {
            // Starts empty, so a null repository and a null query result both end as an empty list
            // rather than null.
            List<DTO.UserToDelegate> usersToDelegateDTO = new List<DTO.UserToDelegate>();

            if (usersToDelegateRepository != null)
            {
                // The lambda compares each item's ProfileId with idProfile, and the repository
                // returns DTO objects. For example, a profile with Id 7 and IdMaster 42 receives
                // the users stored under ProfileId 42, not those stored under 7.
                IEnumerable<DTO.UserToDelegate> usersToDelegate = usersToDelegateRepository.Select(x => x.ProfileId == idProfile);
                // This check makes a null result behave like a query with no matches instead of
                // failing in the foreach below.
                if (usersToDelegate != null)
                {
                    foreach (DTO.UserToDelegate usertoDelegate in usersToDelegate)
                    {
                        // ProfileId is copied here, so delegated users read back keep their owner
                        // id. On the way in, MapUsersToDelegateDTOToEntity does not copy it.
                        usersToDelegateDTO.Add(new DTO.UserToDelegate()
                        {
                            ProfileId = usertoDelegate.ProfileId,
                            UserId = usertoDelegate.UserId,
                            DelegationType = usertoDelegate.DelegationType
                        });
                    }
                }
            }

            return usersToDelegateDTO;
        }

        /// <summary>
        /// Each element goes through AdviceElementDTOToEntity, so a null element in the input is
        /// added as a null entry.
        /// </summary>
        private static IEnumerable<Entities.AdviceElement> MapAdviceElementsDTOToEntity(IEnumerable<DTO.AdviceElement> adviceElements)
        {
            // Like the delegation helper, this returns a new and possibly empty list and never
            // null, so the profile entity's AdviceElements is always set.
            List<Entities.AdviceElement> adviceElementsEntity = new List<Entities.AdviceElement>();
            if (adviceElements != null)
            {
                foreach (DTO.AdviceElement dto in adviceElements)
                {
                    // Elements are added in input order. Nothing here sorts them by OrderNumber or
                    // removes duplicates by AdviceId, so the stored list matches the incoming one
                    // position for position.
                    adviceElementsEntity.Add(AdviceElementDTOToEntity(dto));
                }
            }

            return adviceElementsEntity;
        }
        #endregion
    }
}
