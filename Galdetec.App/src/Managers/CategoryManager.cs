/*
 * Answers category lookups for a profile by filtering the category repository on profile id, on
 * owner or reviewed-user id, on parent id and on the removed flag. Some queries take the profile
 * id as an argument, while others read the active user id from the profile manager, so those
 * depend on an active user being set. Top-level categories have IdParentCategory 0, and
 * subcategories hold their parent's Id there. Every lookup skips removed categories.
 */
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.DTO;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Data.Repositories.Interfaces;
using Autofac;

namespace Galdetec.App.Managers
{
    /// <summary>
    /// Category queries scoped by profile id; UserId 0 marks the profile owner's own categories and
    /// a non-zero UserId marks those of a reviewed user.
    /// </summary>
    internal class CategoryManager : ICategoryManager
    {        
        private readonly IProfileManager _profileManager;
        private readonly ICategoryRepository _categoryRepository;

        public CategoryManager(
            IProfileManager profileManager,
            ICategoryRepository categoryRepository
            )
        {            
            _profileManager = profileManager;
            _categoryRepository = categoryRepository;
            _profileManager = profileManager;
        }
        /// <summary>
        /// Only subcategories show on two lines, and only when the active profile uses category
        /// mode 2; no profile counts as mode 0.
        /// </summary>
        public bool ShouldShowDoubleLineCategory(Category category)
        {
            var currentProfile = _profileManager.GetActiveProfile();
            // For example, a category with IdParentCategory 5 under a profile whose CategoryMode
            // equals ShowDoubleLine gives true; the same category with no active profile gives
            // false because the mode falls back to 0.
            return category != null && category.IdParentCategory != 0 && (currentProfile?.CategoryMode ?? 0) == (int)DTO.Enum.CategoryModeEnum.ShowDoubleLine;
        }

        /// <summary>
        /// Looks up the parent only among non-removed categories of the active user, so a removed
        /// parent yields null.
        /// </summary>
        public Category GetParentCategory(IEnumerable<Category> categories, Category category)
        {
            if (category == null)
            {
                return null;
            }
            // The active user id is compared with IdProfile without any UserId filter, so the
            // parent may come from either the owner's or a reviewed user's categories in the list.
            int userProfileId = _profileManager.GetActiveUserId();
                               
            // The categories argument must not be null, since FirstOrDefault throws on a null
            // source; a top-level category searches for Id 0.
            return categories.FirstOrDefault(x => x.Id == category.IdParentCategory &&
                               x.IdProfile == userProfileId && !x.IsRemoved);
        }

        public IEnumerable<Category> GetCurrentUserAllParentCategories(int currentUserId)
        {
            // IdParentCategory 0 marks a top-level category.
            return _categoryRepository.Select(x => x.IdProfile == currentUserId && x.UserId == 0 && x.IdParentCategory == 0 && !x.IsRemoved);
        }

        /// <summary>
        /// Returns subcategories under any parent, because every non-zero IdParentCategory matches.
        /// </summary>
        public IEnumerable<Category> GetCurrentUserAllSubCategories(int currentUserId)
        {
            return _categoryRepository.Select(x => x.IdProfile == currentUserId && x.UserId == 0 && x.IdParentCategory != 0 && !x.IsRemoved);
        }

        /// <summary>
        /// Matches UserId against the reviewed user, so passing 0 returns the owner's own top-level
        /// categories.
        /// </summary>
        public IEnumerable<Category> GetReviewerUserAllParentCategories(int currentUserId, int userBeingReviewedId)
        {
            return _categoryRepository.Select(i => i.IdProfile == currentUserId && i.UserId == userBeingReviewedId && i.IdParentCategory == 0 && !i.IsRemoved);
        }

        public IEnumerable<Category> GetCurrentUserAllCategories()
        {
            int userProfileId = _profileManager.GetActiveUserId();
            // Returns parents and subcategories alike, because no IdParentCategory condition is
            // applied.
            return _categoryRepository.Select(x => x.IdProfile == userProfileId && x.UserId == 0 && !x.IsRemoved);
        }

        public IEnumerable<Category> GetReviewedUserAllCategories(int userToReviewId)
        {
            int userProfileId = _profileManager.GetActiveUserId();
            return _categoryRepository.Select(x => x.IdProfile == userProfileId && x.UserId == userToReviewId && !x.IsRemoved);
        }

        public IEnumerable<Category> GetReviewerUserAllCategories(int userBeingReviewedId)
        {
            int userProfileId = _profileManager.GetActiveUserId();
            // Uses the same filter as GetReviewedUserAllCategories, so both return the same set
            // for the same id.
            return _categoryRepository.Select(x => x.IdProfile == userProfileId && x.UserId == userBeingReviewedId && !x.IsRemoved);
        }

        public IEnumerable<Category> GetCurrentUserSubCategoriesByCategory(int currentUserId, int categoryId)
        {
            // categoryId is compared with IdParentCategory, so passing 0 returns the owner's
            // top-level categories rather than children.
            return _categoryRepository.Select(x => x.IdProfile == currentUserId && x.UserId == 0 && x.IdParentCategory == categoryId && !x.IsRemoved);
        }

        public IEnumerable<Category> GetReviewerUserSubCategoriesByCategory(int currentUserId, int userBeingReviewedId, int categoryId)
        {
            // Returns the children of one parent taken from the reviewed user's copy, which is
            // selected by UserId.
            return _categoryRepository.Select(x => x.IdProfile == currentUserId && x.UserId == userBeingReviewedId && x.IdParentCategory == categoryId && !x.IsRemoved);
        }

        public IEnumerable<Category> GetReviewerUserAllSubCategories(int currentUserId, int userBeingReviewedId)
        {
            return _categoryRepository.Select(x => x.IdProfile == currentUserId && x.UserId == userBeingReviewedId && x.IdParentCategory != 0 && !x.IsRemoved);
        }

        /// <summary>
        /// Counts only the owner's own (UserId 0) non-removed subcategories.
        /// </summary>
        public bool HasAnySubCategory(int currentUserId, int categoryId)
        {
            // For example, a parent with two children, one of them removed, counts 1 and so gives
            // true.
            return _categoryRepository.Count(i => i.IdProfile == currentUserId && i.UserId == 0 && i.IdParentCategory == categoryId && !i.IsRemoved) > 0;
        }

        /// <summary>
        /// Returns null when the id belongs to a top-level category, since only entries with a
        /// parent match.
        /// </summary>
        public Category GetSubCategoryByCategoryId(int categoryId, int profileId)
        {
            return GetCategoryBy(x => x.Id == categoryId && x.IdProfile == profileId && x.UserId == 0 && !x.IsRemoved && x.IdParentCategory != 0);
        }

        public Category GetSubCategoryToReviewByCategoryId(int categoryId, int profileId, int reviewerId)
        {
            // reviewerId is compared with UserId, so passing 0 behaves like
            // GetSubCategoryByCategoryId.
            return GetCategoryBy(x => x.Id == categoryId && x.IdProfile == profileId && x.UserId == reviewerId && !x.IsRemoved && x.IdParentCategory != 0);
        }

        /// <summary>
        /// Used by both single-category lookups; it returns the repository's first match for the
        /// predicate, or null when none matches.
        /// </summary>
        private Category GetCategoryBy(System.Func<Data.Entities.Category, bool> specification)
        {
            return _categoryRepository.FirstOrDefault(specification);
        }
    }
}
