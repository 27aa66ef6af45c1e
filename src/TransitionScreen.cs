/*
 * The screen that covers the change from one screen to the next. Only the BaseScreen behaviour.
 */
public class TransitionScreen : BaseScreen
{
}
