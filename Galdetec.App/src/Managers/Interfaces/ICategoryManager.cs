/*
 * Declares category lookups for the current user, for a reviewer and for a reviewed user. Each set
 * is split into parent categories, subcategories, all categories, and the subcategories of one
 * category. GetParentCategory takes the collection to search as an argument, and HasAnySubCategory
 * answers a yes or no question for a single category.
 */
using System.Collections.Generic;
using Galdetec.App.DTO;

namespace Galdetec.App.Managers.Interfaces
{
    public interface ICategoryManager
    {
        bool ShouldShowDoubleLineCategory(Category category);
        Category GetParentCategory(IEnumerable<Category> categories, Category category);
        IEnumerable<Category> GetCurrentUserAllParentCategories(int CurrentUserId);
        IEnumerable<Category> GetCurrentUserAllSubCategories(int CurrentUserId);
        IEnumerable<Category> GetCurrentUserAllCategories();
        IEnumerable<Category> GetReviewedUserAllCategories(int usertToReviewId);
        IEnumerable<Category> GetCurrentUserSubCategoriesByCategory(int CurrentUserId, int categoryId);
        /// <summary>
        /// This method takes the id of the user being reviewed, while the other reviewer methods
        /// take the current user id and the reviewer id.
        /// </summary>
        IEnumerable<Category> GetReviewerUserAllCategories(int userBeingReviewedId);
        IEnumerable<Category> GetReviewerUserAllParentCategories(int currentUserId, int reviewerId);
        IEnumerable<Category> GetReviewerUserAllSubCategories(int CurrentUserId, int reviewerId);
        IEnumerable<Category> GetReviewerUserSubCategoriesByCategory(int CurrentUserId, int reviewerId, int categoryId);
        bool HasAnySubCategory(int currentUserId, int categoryId);
        Category GetSubCategoryByCategoryId(int categoryId, int profileId);
        /// <summary>
        /// Same lookup as GetSubCategoryByCategoryId, with a reviewerId added.
        /// </summary>
        Category GetSubCategoryToReviewByCategoryId(int categoryId, int profileId, int reviewerId);
    }
}
