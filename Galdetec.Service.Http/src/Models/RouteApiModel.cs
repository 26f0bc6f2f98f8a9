/*
 * Named route with an id and a distance held as a double.
 */
namespace Galdetec.Service.Http.Models
{
    public class RouteApiModel : BaseApiModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Distance { get; set; }
    }
}
