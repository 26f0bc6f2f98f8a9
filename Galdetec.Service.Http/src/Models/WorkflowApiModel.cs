/*
 * Workflow id, name and type, with flags saying whether the requester must give a digital
 * signature or an electronic signature.
 */
namespace Galdetec.Service.Http.Models
{
    public class WorkflowApiModel : BaseApiModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool RequesterDigitalSignatureRequired { get; set; }
        public App.DTO.Enum.WorkflowTypeEnum Type { get; set; }
        public bool RequesterElectronicSignatureRequired { get; set; }
    }
}
