/*
 * An empty Singleton component that hosts the coroutines Run starts.
 */
namespace RuntimeUtils
{
    public class CoroutineHelper : Singleton<CoroutineHelper>
    {
        
    }
}
