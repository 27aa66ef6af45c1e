/*
 * The screen shown when the player loses the race. Only the BaseScreen behaviour.
 */
public class RaceLostScreen : BaseScreen
{
}
