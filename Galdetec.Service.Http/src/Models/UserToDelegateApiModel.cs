/*
 * Delegation target: a user id and a delegation type, plus the profile id that the nested
 * UserToDelegate lacks.
 */
using Galdetec.App.DTO.Enum;

namespace Galdetec.Service.Http.Models
{
    public class UserToDelegateApiModel
    {
        public int ProfileId { get; set; }
        public int UserId { get; set; }
        public DelegationTypeEnum DelegationType { get; set; }
    }
}
