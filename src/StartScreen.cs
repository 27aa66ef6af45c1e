/*
 * The menu's first screen. Only the BaseScreen behaviour.
 */
public class StartScreen : BaseScreen
{
}
