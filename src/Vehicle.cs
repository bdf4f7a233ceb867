/*
 * Drives a Rigidbody vehicle that the player can enter and leave. activate parents the player's
 * head camera to the vehicle at the cockpit offset and turns on input handling, and deactivate
 * puts the player beside the vehicle and hands the camera back. While activated, Update turns
 * button and axis input into forces and torques each frame, with current_speed ramping from speed
 * toward max_speed. Collisions lower health by impact speed and play a random crash clip once
 * activate has enabled sound. Start must run before activate, because it looks up the player
 * objects and creates the three audio sources.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    //External Attributes
    [SerializeField]
    public float speed;

    [SerializeField]
    public float handling;

    [SerializeField]
    public float acceleration;

    [SerializeField]
    public float max_speed;

    [SerializeField]
    public float health;

    [SerializeField]
    public float Stabilisation;


    //Cockpit positions
    [SerializeField]
    public float cockpit_x;

    [SerializeField]
    public float cockpit_y;

    [SerializeField]
    public float cockpit_z;

    /// <summary>
    /// Static, so every vehicle shares this choice between the cockpit view and a pulled-back view;
    /// activate reads it when placing the head.
    /// </summary>
    public static bool view_mode_zoom = true;

    /// <summary>
    /// Static and shared by all vehicles; each vehicle's Start assigns them, and activate uses them
    /// to turn the player and re-parent the camera.
    /// </summary>
    static GameObject player;
    static GameObject head;

    //Internal Attributes
    public float current_speed;
    Rigidbody m_RigidBody;
    /// <summary>
    /// Gates all input handling in Update; activate sets it and deactivate clears it.
    /// </summary>
    public bool activated = false;

    AudioSource audio_primary;
    AudioSource audio_secondary;
    AudioSource audio_crash;

    /// <summary>
    /// Records whether forward input was held on the previous frame, so the rev clip plays only on
    /// press and the gas-up clip only on release.
    /// </summary>
    bool gas_down = false;
    bool played_rev_sfx = false;

    float sound_time_primary;

    bool FoundPlayerHead = false;

    bool GasButtonDown = false;
    bool sfx_enabled = false;

    /// <summary>
    /// Snapshot of health as configured in the inspector, taken in Start before any damage.
    /// </summary>
    float full_health;

    void Start()
    {
        if (FoundPlayerHead == false)
        {
            player = GameObject.Find("CharacterController").gameObject;
            head = player.transform.Find("CardboardMain").gameObject;
            FoundPlayerHead = true;
        }

        m_RigidBody = GetComponent<Rigidbody>();

        audio_primary = gameObject.AddComponent<AudioSource>();
        audio_secondary = gameObject.AddComponent<AudioSource>();
        audio_crash = gameObject.AddComponent<AudioSource>();

        // A spatialBlend of 1 makes both engine sources fully 3D; the crash source keeps its
        // default blend.
        audio_primary.spatialBlend = 1;
        audio_secondary.spatialBlend = 1;

        full_health = health;
    }

    void Update()
    {
        if (activated == true)
        {
            if (Input.GetButton("Fire1"))
            {
                GasButtonDown = true;
            }
            else
            {
                GasButtonDown = false;
            }

            // Rebuilds the rotation with z set to zero, which removes any roll picked up from
            // physics on every frame.
            transform.localEulerAngles = limit_rotation();

            // Forward input comes from either Fire1 or a positive Vertical axis; with neither
            // held, the speed ramp starts over from speed.
            if (is_accelerating() == false && GasButtonDown == false)
            {
                current_speed = speed;
            }

            // Exiting calls deactivate and then adds an impulse equal to the current velocity,
            // pushing the vehicle further along its direction of travel.
            if (Input.GetButtonDown("Fire2"))
            {
                if (activated == true)
                {
                    deactivate();
                    m_RigidBody.AddForce(m_RigidBody.velocity, ForceMode.Impulse);
                }
            }

            if (GasButtonDown == true)
            {
                moveForward(current_speed);

                // The rev clip starts only on a fresh press and only while the primary source's
                // playback position is under 4 seconds.
                if (audio_primary.time < 4.0f)
                {
                    if (gas_down == false)
                    {
                        play_sound("SFX/car_acceleration_altered_evenlower", audio_primary, 0.3f);
                    }
                }

                gas_down = true;
                Debug.Log("Moving Forward");
            }

            float lh = Input.GetAxis("Horizontal");
            float lv = Input.GetAxis("Vertical");

            if (lh > 0)
            {
                moveLeft(handling);
                Debug.Log("Moving Left");
            }

            if (lh < 0)
            {
                moveRight(handling);
                Debug.Log("Moving Right");
            }

            if (lv > 0)
            {
                moveForward(current_speed);

                if (audio_primary.time < 4.0f)
                {
                    if (gas_down == false)
                    {
                        play_sound("SFX/car_acceleration_altered_evenlower", audio_primary, 0.3f);
                    }
                }

                gas_down = true;
                Debug.Log("Moving Forward");
            }
            else if (GasButtonDown == false)
            {
                if (gas_down == true)
                {
                    play_sound("SFX/car_gas_up_lower", audio_primary, 0.1f);
                }

                gas_down = false;
            }

            if (lv < 0)
            {
                moveBack(current_speed);
                Debug.Log("Moving Backward");
            }


        }
    }

    Vector3 limit_rotation()
    {
        float x = 0;
        float y = 0;
        float z = 0;

        y = transform.localEulerAngles.y;
        x = transform.localEulerAngles.x;

        return new Vector3(x, y, z);
    }

    /// <summary>
    /// For example, with current_speed 20 the amount becomes 2000; at a deltaTime of 0.016 that is
    /// 32 on each horizontal component, scaled by forward. The force points along negative forward,
    /// and Acceleration mode ignores mass.
    /// </summary>
    void moveForward(float amount)
    {
        accelerate();

        amount *= 100;
        m_RigidBody.AddForce(new Vector3(transform.forward.x * amount * (Time.deltaTime * -1), 0.0f, transform.forward.z * amount * (Time.deltaTime * -1)), ForceMode.Acceleration);
    }

    /// <summary>
    /// Pushes along positive transform.forward, the opposite of moveForward, with the same scaling
    /// and no speed ramp.
    /// </summary>
    void moveBack(float amount)
    {
        amount *= 100;
        m_RigidBody.AddForce(new Vector3(transform.forward.x * amount * (Time.deltaTime), 0.0f, transform.forward.z * amount * (Time.deltaTime)), ForceMode.Acceleration);
    }

    /// <summary>
    /// A torque impulse about the vehicle's up axis, scaled by twice the mass. For example,
    /// handling 2 and mass 1000 give 2 × 2000 × 0.016 = 64 per frame.
    /// </summary>
    void moveLeft(float amount)
    {
        m_RigidBody.AddTorque(transform.up * amount * (m_RigidBody.mass * 2) * Time.deltaTime, ForceMode.Impulse);
    }

    void moveRight(float amount)
    {
        m_RigidBody.AddTorque(transform.up * amount * (m_RigidBody.mass * 2) * Time.deltaTime * -1, ForceMode.Impulse);
    }

    /// <summary>
    /// Called once per frame from moveForward, so an acceleration of 5 adds 0.05 per frame. A step
    /// taken just below max_speed can overshoot it slightly.
    /// </summary>
    public void accelerate()
    {
        if (current_speed < max_speed)
        {
            current_speed += (acceleration / 100.0f);
        }
    }

    public void activate()
    {
        sfx_enabled = true;

        // Levels pitch and roll before driving starts, and starts the looping engine ambience on
        // the secondary source.
        play_sound("SFX/car_ignition", audio_crash, 1f);
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        play_sound("SFX/CarSFX/ambient_engine", audio_secondary, 1f, true);

        activated = true;

        Camera.main.transform.localEulerAngles = new Vector3(0, 0, 0);
        gameObject.GetComponent<InteractiveObject>().interactive_action = InteractiveObject.action.action_vehicle_exit;
        // Turns the player to face the vehicle's yaw minus 180; a vehicle at yaw 90 gives the
        // player -90.
        player.transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y - 180, 0);

        Debug.LogError("The vehicle rotation is " + transform.localEulerAngles.y);

        head.transform.parent = gameObject.transform;

        // In zoom mode the head sits at the cockpit offset; otherwise it sits one unit higher and
        // six units further along the vehicle's local z.
        if (view_mode_zoom == false)
        {

            head.transform.localPosition = new Vector3(cockpit_x, cockpit_y + 1, cockpit_z + 6);
        }

        if (view_mode_zoom == true)
        {
            head.transform.localPosition = new Vector3(cockpit_x, cockpit_y, cockpit_z);
        }
    }

    public void deactivate()
    {
        activated = false;

        // Looks up fresh local references that shadow the static fields. The player is placed 1.2
        // units from the vehicle on x and on y, and the camera returns to the player's origin.
        GameObject player = GameObject.Find("CharacterController").gameObject;
        GameObject camera = GameObject.Find("CardboardMain").gameObject;


        player.transform.localPosition = new Vector3(transform.localPosition.x + 1.2f, transform.localPosition.y + 1.2f, transform.localPosition.z);
        camera.transform.parent = player.transform;

        camera.transform.localPosition = new Vector3(0, 0, 0);

        camera.transform.localRotation = new Quaternion(0, 0, 0, 0);

        gameObject.GetComponent<InteractiveObject>().interactive_action = InteractiveObject.action.action_vehicle_drive;
    }

    /// <summary>
    /// Returns true only when Horizontal is zero and Vertical is positive; any steering input
    /// counts as not accelerating.
    /// </summary>
    bool is_accelerating()
    {
        float lh = Input.GetAxis("Horizontal");
        float lv = Input.GetAxis("Vertical");

        if (lh > 0)
        {
            return false;
        }

        if (lh < 0)
        {
            return false;
        }

        if (lv > 0)
        {
            return true;
        }

        if (lv < 0)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Loads the clip from Resources on every call and rewinds to zero, so a source that is already
    /// playing restarts with the new clip.
    /// </summary>
    void play_sound(string source, AudioSource a, float vol = 1.0f, bool loop_arg = false)
    {
        a.clip = Resources.Load(source) as AudioClip;
        a.time = 0.0f;
        a.loop = loop_arg;
        a.Play();
        a.volume = vol;

        Debug.Log("Played sound");
    }

    void OnCollisionEnter(Collision hit)
    {
        // When this vehicle hits another vehicle above 10 units/s, it applies an explosion force
        // centred on the other vehicle with radius 10, and both vehicles lose health equal to this
        // vehicle's speed. Other hits above 1 unit/s damage only this vehicle.
        if (hit.collider.GetComponent<Vehicle>() != null)
        {
            Rigidbody r = GetComponent<Rigidbody>();

            if (r.velocity.magnitude > 10)
            {
                r.AddExplosionForce(r.mass * (r.velocity.magnitude * 4.0f), hit.collider.gameObject.transform.position, 10);

                TakeDamage(r.velocity.magnitude);
                hit.collider.GetComponent<Vehicle>().TakeDamage(r.velocity.magnitude);

                Debug.Log("Explosion occured!" + "Mass of object was " + r.mass + " Multiplier was: " + r.velocity.magnitude);
            }
        }
        else
        {
            Rigidbody r = GetComponent<Rigidbody>();

            if (r.velocity.magnitude > 1)
            {
                TakeDamage(r.velocity.magnitude);
            }
        }
    }

    public void TakeDamage(float damage)
    {
        // Health is not clamped and can drop below zero.
        health -= damage;
        PlayCrashSFX();
    }

    /// <summary>
    /// Returns max when val is above max and min when val is below min; otherwise it returns val
    /// unchanged.
    /// </summary>
    float clamp(float val, float min, float max)
    {
        if (val > max)
        {
            return max;
        }

        if (val < min)
        {
            return min;
        }

        return val;
    }

    public void PlayCrashSFX()
    {
        float volume = 0.3f;

        // Crashes stay silent until activate has set sfx_enabled at least once.
        if (!sfx_enabled)
            return;

        System.Random random = new System.Random();

        // Next(1, 8) yields a value from 1 to 7, and each value picks its own crash clip.
        int val = random.Next(1, 8);

        if (val == 1)
        {
            play_sound("SFX/crash1", audio_crash, volume);
            return;
        }

        if (val == 2)
        {
            play_sound("SFX/crash2", audio_crash, volume);
            return;
        }

        if (val == 3)
        {
            play_sound("SFX/crash3", audio_crash, volume);
            return;
        }

        if (val == 4)
        {
            play_sound("SFX/crash4", audio_crash, volume);
            return;
        }

        if (val == 5)
        {
            play_sound("SFX/crash5", audio_crash, volume);
            return;
        }

        if (val == 6)
        {
            play_sound("SFX/crash6", audio_crash, volume);
            return;
        }

        if (val == 7)
        {
            play_sound("SFX/crash7", audio_crash, volume);
            return;
        }

        if (val == 8)
        {
            play_sound("SFX/crash9", audio_crash, volume);
            return;
        }
    }
}
