/// <summary>
/// Holds an ExternalId string, which stays null until it is assigned.
/// </summary>
public class UploadResult
{
	public UploadResult()
	{
	}

	public string ExternalId { get; set; }
}
