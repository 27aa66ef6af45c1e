/*
 * Gives a car three AudioSources of its own, for crashes, tyre skids and nitro boost, and expects
 * an MCar on the parent object. Other code calls playCrashSnd and playTireSnd when something
 * happens. Update fades the skid in, stops it if it is not refreshed, and keeps the nitro loop in
 * step with _car.nitroUsing.
 */
using UnityEngine;

public class CarCrashSnd : MonoBehaviour {

    public AudioClip crashSndLO;
    public AudioClip crashSndHI;
    public AudioClip Skid;
    public AudioClip nitroSnd;
    public AudioClip nitroStop;

    protected AudioSource AS_crash;
    protected AudioSource AS_skid;
    protected AudioSource AS_nitro;

    protected float skidTimeLeft;
    protected float skidVol;

    protected MCar _car;

    void Start()
    {
        _car = transform.parent.GetComponent<MCar>();

        AS_crash = gameObject.AddComponent<AudioSource>();
        AS_skid  = gameObject.AddComponent<AudioSource>();
        AS_nitro = gameObject.AddComponent<AudioSource>();
        // All three sources fade linearly with distance and are silent beyond 50 units.
        AS_crash.maxDistance = AS_skid.maxDistance = AS_nitro.maxDistance = 50;
        AS_crash.rolloffMode = AS_skid.rolloffMode = AS_nitro.rolloffMode = AudioRolloffMode.Linear;

        AS_skid.clip = Skid;
        AS_nitro.clip = nitroSnd;

        AS_nitro.volume = 0.3f;
    }

    void Update()
    {
        if(AS_skid.isPlaying && _car.isGrounded())
        {
            // The skid fades in at 1 per second and stops rising at 0.5.
            if(skidVol < 0.5f)
            {
                skidVol += Time.deltaTime;

                if (skidVol > 0.5f) skidVol = 0.5f;
            }

            AS_skid.volume = skidVol;

            // skidTimeLeft is a countdown that each playTireSnd call resets to 0.1 s. Callers must
            // keep calling it, or the skid stops shortly after. It only counts down while the car
            // is on the ground.
            skidTimeLeft -= Time.deltaTime;

            if (skidTimeLeft <= 0.0f)
            {
                AS_skid.Stop();
                skidVol = 0;
            }
        }

        if(_car)
        {
            if(_car.nitroUsing > 0 && Globals.soundEnabled)
            {
                if (AS_nitro.isPlaying == false)
                    AS_nitro.Play();
            }
            else if(AS_nitro.isPlaying && AS_nitro.clip != nitroStop)
            {
                AS_nitro.Stop();
                AS_nitro.PlayOneShot(nitroStop);
            }
        }
    }

    public void playCrashSnd(float vol)
    {
        if (Globals.soundEnabled)
        {
            // A crash sound that is already playing is never cut off by a new crash.
            if (AS_crash.isPlaying == false)
            {
                // Impacts up to 30 use the low clip at 0.5 + vol/60, so 30 gives 1.0. Stronger
                // ones use the high clip at 0.4 + (vol − 30)/60, so 60 gives 0.9.
                if (vol <= 30)
                {
                    AS_crash.clip = crashSndLO;
                    AS_crash.volume = 0.5f + (vol / 60);
                    AS_crash.Play();
                }
                else
                {
                    AS_crash.clip = crashSndHI;
                    AS_crash.volume = 0.4f + ((vol - 30) / 60);
                    AS_crash.Play();
                }
            }
        }
        else if (AS_crash.isPlaying)
        {
            AS_crash.Stop();
        }
    }

    public void playTireSnd()
    {
        if (Globals.soundEnabled)
        {
            // This refresh happens on every call, even when the skid is already playing, and that
            // keeps it from timing out in Update.
            skidTimeLeft = 0.1f;

            if (AS_skid.isPlaying == false)
            {
                AS_skid.clip = Skid;
                AS_skid.volume = 0.2f;
                AS_skid.Play();
            }
        }
        else if (AS_skid.isPlaying)
        {
            AS_skid.Stop();
        }
    }

    /// <summary>
    /// Plays the stop clip once while Globals.soundEnabled.
    /// </summary>
    public void playNitroEmpty()
    {
        if (Globals.soundEnabled)
            AS_nitro.PlayOneShot(nitroStop);
    }
}
