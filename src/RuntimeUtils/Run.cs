/*
 * Starts a coroutine on the CoroutineHelper singleton, runs an optional callback when it ends, and
 * can stop it later. Coroutine() builds a Run and wraps the enumerator in an outer coroutine. The
 * outer coroutine starts the inner one, waits for it to finish, then calls the callback.
 */
using System.Collections;
using UnityEngine;

namespace RuntimeUtils
{
    public class Run
    {
        private System.Action _corountineEndedCallback;
        private IEnumerator _coroutineEnumerator;
        private Coroutine _innerCoroutine;

        /// <summary>
        /// The constructor is private, so a Run can only come from the static Coroutine method.
        /// </summary>
        private Run ()
        {
            
        }
        
        public static Run Coroutine ( IEnumerator enumerator, System.Action callback = null )
        {
            var run = new Run { _corountineEndedCallback = callback };
            
            run._coroutineEnumerator = Coroutine ( run, enumerator );
            run.Start ();

            return run;
        }

        private static IEnumerator Coroutine ( Run run, IEnumerator enumerator )
        {
            // Yielding a Coroutine handle waits until it finishes; the handle is stored so Stop
            // can target the inner coroutine.
            yield return run._innerCoroutine = CoroutineHelper.Instance.StartCoroutine ( enumerator );
          
            if( run._corountineEndedCallback != null )
            {
                run._corountineEndedCallback ();
            }
        }

        public void Stop ()
        {
            CoroutineHelper.Instance.StopCoroutine ( _innerCoroutine );
        }

        private void Start ()
        {
           CoroutineHelper.Instance.StartCoroutine ( _coroutineEnumerator );
        }
    }
}
