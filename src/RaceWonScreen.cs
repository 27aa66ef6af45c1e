/*
 * The screen shown when the player wins the race. Only the BaseScreen behaviour.
 */
public class RaceWonScreen : BaseScreen
{
}
