/*
 * The screen shown on a track before the race starts. Only the BaseScreen behaviour.
 */
public class ReadyScreen : BaseScreen
{
}
