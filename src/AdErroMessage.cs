/*
 * Sent with AdvertManager.OnAdFailed: why the ad was not shown.
 */
public class AdErroMessage
{
	public string Message { get; private set; }

	public AdErroMessage(string message)
	{
		Message = message;
	}
}
