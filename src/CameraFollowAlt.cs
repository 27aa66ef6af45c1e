/*
 * Places the camera every LateUpdate, after the car has moved, in one of two views. In Behind
 * view, once Globals.introCameraView is false, it sits behind the target at a distance that grows
 * with speed, turns with damped yaw and snaps to a set height. It then looks at a point above the
 * car, pulls in when something on layer 10 is in the way, and widens its field of view while the
 * car boosts. Hood view copies the car's transform and applies a fixed local offset. Start needs a
 * "CameraObj" child with a Camera and a NitroEffect somewhere in the scene.
 */
using UnityEngine;

public class CameraFollowAlt : MonoBehaviour
{
    public float camIntroDistMax = 40.0f;
    public float camdistintro;

    public float distance = 7.0f;
    private float dist2 = 7.0f;

    public float MinDistance = 5.0f;
    public float MaxDistance = 20.0f;
    public float DistanceIncrements = 0.1f;
    float height = 3.0f;
    private float MinHeight = 3.0f;
    public float MaxHeight = 10.0f;
    public float HeightIncrements = 0.5f;

    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    public Transform target;
    public float targetHeight = 1.5f;

    protected float cameraRotateing = 0;
    protected float hiSpeed = 100;
    protected MCar _car;
    protected float nitroFovTime = 0;

    public enum camType { Behind, Hood };
    public camType cameraView;

    private Camera _cam;
    private float _lastAm;

    private NitroEffect _nitroFX;

    void Start()
    {
        Globals.introCameraView = true;

        if (!target)
        {
            // With no target assigned, the camera follows the first racer listed in RaceData on
            // the "WaypointMaster" object.
            target = GameObject.Find("WaypointMaster").GetComponent<RaceData>().players[0].transform;
        }

        if (target)
        {
            _car    = target.GetComponent<MCar>();
            hiSpeed = _car.highSpeed;
        }

        _cam    = transform.FindChild("CameraObj").GetComponent<Camera>();
        _nitroFX = GameObject.FindObjectOfType<NitroEffect>();
    }

    /// <summary>
    /// Toggles the view and sets the field of view back to 60, which clears any widening left over
    /// from a boost.
    /// </summary>
    public void SwitchViews()
    {
        switch (cameraView)
        {
            case camType.Behind:
                cameraView = camType.Hood;
                _cam.fov   = 60;
                break;
            case camType.Hood:
                cameraView = camType.Behind;
                _cam.fov   = 60;
                break;
        }
    }

    /// <summary>
    /// Stops the intro animation on CameraObj and zeroes its local position and rotation, so it
    /// rests on this rig. It then starts the engines of the first Globals.numberOfPlayers racers.
    /// </summary>
    public void SetSceneCamera()
    {
        Transform camObj = transform.FindChild("CameraObj");
        camObj.animation.Stop();
        camObj.localEulerAngles = camObj.localPosition = Vector3.zero;

        for (int i = 0; i < Globals.numberOfPlayers; i++)
            GameObject.Find("WaypointMaster").GetComponent<RaceData>().players[i].startEngine();
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.C))
            SwitchViews();

        // While the intro flag is set, Behind view leaves the camera where it is. Hood view is
        // checked without that flag.
        if (!Globals.introCameraView && cameraView == camType.Behind)
        {
            bool camRotate = Globals.playerFinished || _car.dead;

            if (_car)
                dist2 = distance + (((_car.forwardSpeed) / hiSpeed) * 1.5f);
            if (!target)
            {
                return;
            }

            float wantedRotationAngle = target.eulerAngles.y;
            //reverse
            if (_car.forwardSpeed < -15.0f)
            {
                // When reversing faster than 15, the yaw turns by 180 degrees so the camera swings
                // to the other end of the car.
                wantedRotationAngle += 180;
            }
            float wantedHeight = target.position.y + height;

            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            // After the player finishes or the car is dead, the camera orbits the car at 50
            // degrees per second and sits at twice the height.
            if (camRotate)
            {
                wantedRotationAngle = target.eulerAngles.y + cameraRotateing;
                wantedHeight = target.position.y + (height * 2);

                cameraRotateing += Time.deltaTime * 50;
            }

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
            // Only the yaw is damped; the height jumps straight to its target each frame.
            currentHeight = wantedHeight;

            // Convert the angle into a rotation
            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            transform.position -= currentRotation * Vector3.forward * dist2;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            // Always look at the target
            Vector3 lookPosition = target.position;
            lookPosition.y += targetHeight;

            transform.LookAt(lookPosition);

            RaycastHit hit;
            int layerMask = 1 << 10;
            // Casts from the look point back toward the camera. On a hit, the camera moves to the
            // hit point and rises by 1.2 times the distance it lost. For example, with dist2 7.75
            // and a hit 4 m from the car, it rises 4.5 m. This check is skipped while orbiting.
            if (!camRotate && Physics.Raycast(lookPosition, -transform.forward, out hit, Vector3.Distance(transform.position, lookPosition), layerMask))
            {
                Vector3 point = hit.point;
                Vector3 dist = target.position - point;
                float h = dist2 - dist.magnitude;
                point.y += (h * 1.2f);
                transform.position = point;
                transform.LookAt(lookPosition);
            }

            // nitroFovTime rises to 1 over one second of boost and falls back to 0 in half a
            // second.
            if (_car.nitroUsing > 0)
            {
                nitroFovTime += Time.deltaTime;

                if (nitroFovTime > 1) nitroFovTime = 1;
            }
            else
            {
                nitroFovTime -= Time.deltaTime * 2;

                if (nitroFovTime < 0) nitroFovTime = 0;
            }

            // For example, speed 80 at full ramp gives kf 0.8, and the field of view becomes 60 +
            // 15 × 0.8 = 72.
            float kf = (_car.forwardSpeed / 100) * nitroFovTime;

            // The field of view and the effect are only updated on frames where kf changes.
            if (_lastAm != kf)
            {
                _cam.fov = 60f + ((15) * kf);
                _nitroFX.UpdateEffect();
            }

            if (_lastAm != 0 && kf == 0)
                _nitroFX.HideEffect();

            _lastAm = kf;
        }
        else if(cameraView == camType.Hood)
        {
            // The offset is applied with Translate in the car's local space, so it follows the
            // car's orientation.
            transform.rotation = target.rotation;
            transform.position = target.position;

            transform.Translate(new Vector3(0f, 3.843573f, 1.534241f) * 0.5f);
        }
    }
}
