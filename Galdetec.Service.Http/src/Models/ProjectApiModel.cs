/*
 * Project id and name, plus whatever BaseApiModel contributes.
 */
namespace Galdetec.Service.Http.Models
{
    public class ProjectApiModel : BaseApiModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
