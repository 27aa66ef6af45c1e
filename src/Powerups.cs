/*
 * A pickup that spins its "Sphere" and "icon" children in opposite directions. PickUp moves it far
 * below the map and starts a countdown. When the countdown reaches zero, Update puts it back at
 * the position recorded in Start.
 */
using UnityEngine;

public class Powerups : MonoBehaviour {
    public enum powerupType{
        Nitro,
        Repair
    }
    public powerupType pupType;
    protected float respawnCounter;
    public float respawnTime = 15.0F;
    public float rotationSpeed = 1.0f;
    protected Vector3 originalPosition;
    protected Transform _ico;
    protected Transform _sphere;
    // Use this for initialization
    void Start() {
        _sphere = transform.FindChild("Sphere");
        _ico = transform.FindChild("icon");
        respawnCounter = 0.0f;
        originalPosition = transform.position;
    }

    // Update is called once per frame
    void Update() {
        // A positive counter means the pickup is away. ResetPowrup runs once, on the frame the
        // counter reaches zero or below.
        if (respawnCounter > 0) {
            respawnCounter -= Time.deltaTime;
            if (respawnCounter <= 0) {
                ResetPowrup();
            }
        }
        if (_sphere) _sphere.Rotate(0, Time.deltaTime * rotationSpeed, 0);
        if (_ico) _ico.Rotate(0, -Time.deltaTime * rotationSpeed, 0);
    }

    public void PickUp() {
        // Hidden by moving it 1000 units down rather than disabling it, so Update keeps running
        // the countdown.
        transform.position = new Vector3(0.0f, -1000.0f, 0.0f);
        respawnCounter = respawnTime;
    }

    public void ResetPowrup() {
        transform.position = originalPosition;
    }
}
