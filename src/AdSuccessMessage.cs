/*
 * Sent with AdvertManager.OnAdShown: whether the player skipped the ad.
 */
public class AdSuccessMessage
{
	public bool WasAdSkipped { get; private set; }

	public AdSuccessMessage(bool wasAdSkipped)
	{
		WasAdSkipped = wasAdSkipped;
	}
}
