/*
 * Applies a car's saved customisation. Part indices are read from PlayerPrefs under keys made from
 * the GameObject's name, and for each enabled part group only the chosen variant is made active. A
 * drive type then picks the suspension travel, body height, wheel and rim scale and camber that
 * are applied to the wheel colliders and pivots. Start runs in a fixed order: it clears the old_*
 * markers, loads the indices, applies them, lets a global saved string override the drive type,
 * rebuilds the wheels and applies the suspension. Each part update compares its index with its
 * old_* marker and acts only on a change, so the markers record what is currently shown.
 */
using UnityEngine;

public class ModifyScript : MonoBehaviour
{
    /// <summary>
    /// Camber in degrees for the Comfort type; SetSuspension uses it the same way as the other
    /// types' camber values even though it is declared apart from the Comfort header.
    /// </summary>
    [Range(00.0f, 25.0f)] public float comfortCamber;
    [Header("Drive Type")] public DriveType carDriveType;
    public GameObject activeCar;
    public bool setBodyDistance;
    public bool setWheelSize;
    public bool setRimSize;
    public bool changableColor;
    public GameObject activeCarBody;
    public GameObject[] rims;
    public GameObject[] tires;
    /// <summary>
    /// SetCamber indexes 0 to 3 directly, so this must hold at least four colliders; when it is
    /// empty and activeCar is set, SetSuspension fills it from activeCar's children.
    /// </summary>
    public WheelCollider[] wheels;
    /// <summary>
    /// Spawned wheel instances, one slot per pivot; CreateFirstWheels and WheelUpdate write them by
    /// pivot order, so this array must be at least as long as pivots.
    /// </summary>
    public GameObject[] wheel_objects;
    public bool resetWheelSizes;

    public AudioSource engineSoundSource;
    /// <summary>
    /// Clips indexed in step with exhausts; an exhaust index with no matching clip sends
    /// ExhaustUpdate into its catch branch.
    /// </summary>
    public AudioClip[] exhaustSounds = new AudioClip[2];
    public EVP.VehicleAudio vehicleAudio;
    public GameObject[] _wheels = new GameObject[0];
    public GameObject[] spoilers = new GameObject[0];
    public Texture[] decals = new Texture[0];
    public GameObject[] hoods = new GameObject[0];
    public GameObject[] fronts = new GameObject[0];
    public GameObject[] rears = new GameObject[0];
    public GameObject[] sides = new GameObject[0];
    public GameObject[] exhausts = new GameObject[0];
    public GameObject[] roofs = new GameObject[0];
    public DriveType[] suspensions = new DriveType[0];
    public GameObject[] engines = new GameObject[0];

    public enum DriveType { UltraSport, Sport, Comfort };

    /// <summary>
    /// Per-group switches read by Reset; a group whose flag is false is left as it is at start.
    /// </summary>
    public bool b_decal, b_wheel, b_spoiler, b_hood, b_front, b_rear, b_side, b_exhaust, b_roof, b_suspension, b_engine;

    [Header("Parts")]
    public Material decalMaterial;
    [Header("Points")]
    public int decal, spoiler, hood, front, rear, side, wheel, exhaust, roof, suspension, engine;
    [Header("Ultra Sport"), Range(00.0f, 01.0f)] public float ultraSportSuspensionDistance = 0.05f;
    [Range(-1.0f, 1.0f)] public float ultraSportBodyDistance = 0.4f;
    [Range(01.0f, 01.5f)] public float ultraSportRimSize = 1.2f;
    [Range(00.85f, 01.5f)] public float ultraSportWheelSize = 0.9f;
    [Range(00.0f, 25.0f)] public float ultraSportCamber = 15f;

    [Header("Sport"), Range(00.0f, 01.0f)] public float sportSuspensionDistance = 0.1f;
    [Range(-1.0f, 1.0f)] public float sportBodyDistance = 0.45f;
    [Range(01.0f, 01.5f)] public float sportRimSize = 1f;
    [Range(00.85f, 01.5f)] public float sportWheelSize = 0.9f;
    [Range(00.0f, 25.0f)] public float sportCamber = 10f;

    [Header("Comfort"), Range(00.0f, 01.0f)] public float comfortSuspensionDistance = 0.2f;
    [Range(-1.0f, 1.0f)] public float comfortBodyDistance = 0.5f;
    [Range(00.75f, 01.5f)] public float comfortRimSize = 1.0f;
    [Range(00.65f, 01.5f)] public float comfortWheelSize = 0.85f;

    [Header("Old Points")]
    public int old_decal = -1;
    public int old_spoiler = -1, old_hood = -1, old_front = -1, old_rear = -1,
        old_side = -1, old_wheel = -1, old_exhaust = -1, old_roof = -1, old_suspension = -1, old_engine = -1;

    /// <summary>
    /// Wheel mount points: new wheels are parented to them and SetWheelSize scales them, so the
    /// wheels scale with them.
    /// </summary>
    [Header("Pivots")] public GameObject[] pivots = new GameObject[0];

    private void Start()
    {
        // Markers are cleared before Reset so that every enabled group is applied, even when a
        // loaded index matches a leftover marker value.
        DeleteOlds();
        UpdatePref();
        Reset();

        // This runs after Reset, so a saved global suspension string overrides any type that Reset
        // set through SuspensionUpdate; a missing or unknown string leaves carDriveType unchanged.
        switch (PlayerPrefs.GetString("suspension"))
        {
            case "Comfort":
                carDriveType = DriveType.Comfort;
                break;
            case "Sport":
                carDriveType = DriveType.Sport;
                break;
            case "UltraSport":
                carDriveType = DriveType.UltraSport;
                break;
        }

        CreateFirstWheels();
        SetSuspension();
    }

    private void Update()
    {
    }

    /// <summary>
    /// Picks the value set for carDriveType. Suspension travel and camber are always applied; body
    /// height, wheel scale and rim scale only when their set* flag is on. For example, Sport gives
    /// every collider 0.1 travel and 10 degrees of camber.
    /// </summary>
    void SetSuspension()
    {
        if (activeCar)
        {
            // The colliders are collected only once; later calls reuse the array, so colliders
            // added to activeCar afterwards are not picked up.
            if (wheels.Length == 0)
            {
                wheels = activeCar.GetComponentsInChildren<WheelCollider>();
            }
        }

        if (carDriveType == DriveType.UltraSport)
        {
            SetSuspensionDistance(ultraSportSuspensionDistance);
            if (setBodyDistance)
            {
                SetBodyDistance(ultraSportBodyDistance);
            }

            if (setWheelSize)
            {
                SetWheelSize(ultraSportWheelSize);
            }

            if (setRimSize)
            {
                SetRimSize(ultraSportRimSize);
            }

            SetCamber(ultraSportCamber);
        }

        if (carDriveType == DriveType.Sport)
        {
            SetSuspensionDistance(sportSuspensionDistance);
            if (setBodyDistance)
            {
                SetBodyDistance(sportBodyDistance);
            }

            if (setWheelSize)
            {
                SetWheelSize(sportWheelSize);
            }

            if (setRimSize)
            {
                SetRimSize(sportRimSize);
            }

            SetCamber(sportCamber);
        }

        if (carDriveType == DriveType.Comfort)
        {
            SetSuspensionDistance(comfortSuspensionDistance);
            if (setBodyDistance)
            {
                SetBodyDistance(comfortBodyDistance);
            }

            if (setWheelSize)
            {
                SetWheelSize(comfortWheelSize);
            }

            if (setRimSize)
            {
                SetRimSize(comfortRimSize);
            }

            SetCamber(comfortCamber);
        }
    }

    /// <summary>
    /// Position in the Comfort, Sport, UltraSport cycle; it starts at -1 whatever type was loaded,
    /// so the first ChangeDriveType call always selects Comfort.
    /// </summary>
    private int typeCounter = -1;

    /// <summary>
    /// Steps the cycle: -1 becomes 0 for Comfort, then 1 for Sport, then 2 for UltraSport, which
    /// resets the counter to -1, so the fourth call gives Comfort again. The result is applied and
    /// saved under the global suspension key that Start reads.
    /// </summary>
    public void ChangeDriveType()
    {
        typeCounter++;

        switch (typeCounter)
        {
            case 0:
                carDriveType = DriveType.Comfort;
                break;
            case 1:
                carDriveType = DriveType.Sport;
                break;
            case 2:
                carDriveType = DriveType.UltraSport;
                typeCounter = -1;
                break;
        }

        SetSuspension();
        PlayerPrefs.SetString("suspension", carDriveType.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Assigns only to colliders whose travel differs from v.
    /// </summary>
    void SetSuspensionDistance(float v)
    {
        foreach (var i in wheels)
        {
            if (i.suspensionDistance != v)
            {
                i.suspensionDistance = v;
            }
        }
    }

    /// <summary>
    /// Each collider is first reset to identity world rotation so camber does not build up across
    /// calls, then tilted around z: indices 0 and 2 by -v, and 1 and 3 by +v. With v = 15 this
    /// gives -15, 15, -15, 15 degrees. The result is a world rotation that does not follow the
    /// car's heading.
    /// </summary>
    void SetCamber(float v)
    {
        foreach (var i in wheels)
        {
            i.transform.rotation = Quaternion.identity;
        }

        wheels[0].transform.Rotate(new Vector3(0, 0, -v));
        wheels[1].transform.Rotate(new Vector3(0, 0, v));
        wheels[2].transform.Rotate(new Vector3(0, 0, -v));
        wheels[3].transform.Rotate(new Vector3(0, 0, v));
    }

    /// <summary>
    /// Gives each rim the uniform local scale v, but only when all three axes differ from v; a rim
    /// with any single axis already equal to v is left unchanged.
    /// </summary>
    void SetRimSize(float v)
    {
        foreach (var i in rims)
        {
            if (i.transform.localScale.x != v)
            {
                if (i.transform.localScale.y != v)
                {
                    if (i.transform.localScale.z != v)
                    {
                        i.transform.localScale = new Vector3(v, v, v);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same rule as SetRimSize, applied to the pivots; wheels parented to a pivot scale with it.
    /// Example: v = 0.9 turns a pivot at scale 1,1,1 into 0.9,0.9,0.9.
    /// </summary>
    void SetWheelSize(float v)
    {
        foreach (var i in pivots)
        {
            if (i.transform.localScale.x != v)
            {
                if (i.transform.localScale.y != v)
                {
                    if (i.transform.localScale.z != v)
                    {
                        i.transform.localScale = new Vector3(v, v, v);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the body's world y to v while keeping x and z, so v is an absolute height and not an
    /// offset.
    /// </summary>
    void SetBodyDistance(float v)
    {
        if (activeCarBody.transform.position.y != v)
        {
            activeCarBody.transform.position = new
                Vector3(activeCarBody.transform.position.x, v, activeCarBody.transform.position.z);
        }
    }

    /// <summary>
    /// Loads each part index from a key made of the GameObject's name followed by the group name; a
    /// missing key gives 0, the first variant. Saves made under an earlier GameObject name are
    /// therefore not found.
    /// </summary>
    public void UpdatePref()
    {
        if (PlayerPrefs.HasKey(gameObject.name + "spoiler"))
        {
            spoiler = PlayerPrefs.GetInt(gameObject.name + "spoiler");
        }
        else
        {
            spoiler = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "decal"))
        {
            decal = PlayerPrefs.GetInt(gameObject.name + "decal");
        }
        else
        {
            decal = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "hood"))
        {
            hood = PlayerPrefs.GetInt(gameObject.name + "hood");
        }
        else
        {
            hood = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "front"))
        {
            front = PlayerPrefs.GetInt(gameObject.name + "front");
        }
        else
        {
            front = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "rear"))
        {
            rear = PlayerPrefs.GetInt(gameObject.name + "rear");
        }
        else
        {
            rear = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "side"))
        {
            side = PlayerPrefs.GetInt(gameObject.name + "side");
        }
        else
        {
            side = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "wheel"))
        {
            wheel = PlayerPrefs.GetInt(gameObject.name + "wheel");
        }
        else
        {
            wheel = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "exhaust"))
        {
            exhaust = PlayerPrefs.GetInt(gameObject.name + "exhaust");
        }
        else
        {
            exhaust = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "roof"))
        {
            roof = PlayerPrefs.GetInt(gameObject.name + "roof");
        }
        else
        {
            roof = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "suspension"))
        {
            suspension = PlayerPrefs.GetInt(gameObject.name + "suspension");
        }
        else
        {
            suspension = 0;
        }

        if (PlayerPrefs.HasKey(gameObject.name + "engine"))
        {
            engine = PlayerPrefs.GetInt(gameObject.name + "engine");
        }
        else
        {
            engine = 0;
        }
    }

    /// <summary>
    /// Applies the loaded indices to each enabled group; each update call does nothing when its
    /// index already matches its old_* marker.
    /// </summary>
    public void Reset()
    {
        if (b_spoiler)
        {
            SpoilerUpdate(spoiler);
        }

        if (b_decal)
        {
            DecalUpdate(decal);
        }

        if (b_hood)
        {
            HoodUpdate(hood);
        }

        if (b_front)
        {
            FrontUpdate(front);
        }

        if (b_rear)
        {
            RearUpdate(rear);
        }

        if (b_side)
        {
            SideUpdate(side);
        }

        if (b_wheel)
        {
            WheelUpdate(wheel);
        }

        if (b_exhaust)
        {
            ExhaustUpdate(exhaust);
        }

        if (b_roof)
        {
            RoofUpdate(roof);
        }

        if (b_suspension)
        {
            SuspensionUpdate(suspension);
        }

        if (b_engine)
        {
            EngineUpdate(engine);
        }
    }

    /// <summary>
    /// Writes all eleven indices under the same name-prefixed keys that UpdatePref reads, then
    /// flushes to disk once.
    /// </summary>
    public void SavePrefs()
    {
        PlayerPrefs.SetInt(gameObject.name + "spoiler", spoiler);
        PlayerPrefs.SetInt(gameObject.name + "decal", decal);
        PlayerPrefs.SetInt(gameObject.name + "hood", hood);
        PlayerPrefs.SetInt(gameObject.name + "front", front);
        PlayerPrefs.SetInt(gameObject.name + "rear", rear);
        PlayerPrefs.SetInt(gameObject.name + "side", side);
        PlayerPrefs.SetInt(gameObject.name + "wheel", wheel);
        PlayerPrefs.SetInt(gameObject.name + "exhaust", exhaust);
        PlayerPrefs.SetInt(gameObject.name + "roof", roof);
        PlayerPrefs.SetInt(gameObject.name + "suspension", suspension);
        PlayerPrefs.SetInt(gameObject.name + "engine", engine);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Stores one int under the name-prefixed key and flushes immediately.
    /// </summary>
    public void Save2Pref(string prefsString, int val)
    {
        PlayerPrefs.SetInt(gameObject.name + prefsString, val);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads a float under the name-prefixed key; PlayerPrefs returns 0 when the key is absent.
    /// </summary>
    public float GetPref(string prefsString)
    {
        return PlayerPrefs.GetFloat(gameObject.name + prefsString);
    }

    public void SetPref(string prefsString, float val)
    {
        PlayerPrefs.SetFloat(gameObject.name + prefsString, val);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Hides every spoiler, then shows the one at index s. If s is out of range, the catch shows
    /// spoilers[0] and sets the marker to -1, so a later call with the same s tries again. For
    /// example, with three spoilers, s = 5 shows spoiler 0. The fallback needs spoilers to be
    /// non-empty.
    /// </summary>
    void SpoilerUpdate(int s)
    {
        if (s != old_spoiler)
        {
            foreach (var i in spoilers)
            {
                i.SetActive(false);
            }

            try
            {
                spoilers[s].SetActive(true);
                old_spoiler = s;
            }
            catch
            {
                spoilers[0].SetActive(true);
                old_spoiler = -1;
            }
        }
    }

    /// <summary>
    /// There is no fallback here: s must be a valid index into suspensions. The chosen type is
    /// applied at once through SetSuspension.
    /// </summary>
    private void SuspensionUpdate(int s)
    {
        if (s != old_suspension)
        {
            carDriveType = suspensions[s];
            old_suspension = s;
            SetSuspension();
        }
    }

    /// <summary>
    /// Same show-one pattern as SpoilerUpdate, for engine variants.
    /// </summary>
    private void EngineUpdate(int e)
    {
        if (old_engine != e)
        {
            foreach (var i in engines)
            {
                i.SetActive(false);
            }

            try
            {
                engines[e].SetActive(true);
                old_engine = e;
            }
            catch
            {
                engines[0].SetActive(true);
                old_engine = -1;
            }
        }
    }

    /// <summary>
    /// Swaps the _MainTex texture on the shared decal material instead of toggling objects; an
    /// out-of-range d falls back to decals[0] and sets the marker to -1.
    /// </summary>
    void DecalUpdate(int d)
    {
        if (old_decal != d)
        {
            try
            {
                decalMaterial.SetTexture("_MainTex", decals[d]);
                old_decal = d;
            }
            catch
            {
                decalMaterial.SetTexture("_MainTex", decals[0]);
                old_decal = -1;
            }
        }
    }

    /// <summary>
    /// Same show-one pattern as SpoilerUpdate, for hoods.
    /// </summary>
    void HoodUpdate(int h)
    {
        if (old_hood != h)
        {
            foreach (var i in hoods)
            {
                i.SetActive(false);
            }

            try
            {
                hoods[h].SetActive(true);
                old_hood = h;
            }
            catch
            {
                hoods[0].SetActive(true);
                old_hood = -1;
            }
        }
    }

    /// <summary>
    /// Same show-one pattern as SpoilerUpdate, for front parts.
    /// </summary>
    void FrontUpdate(int f)
    {
        if (old_front != f)
        {
            foreach (var i in fronts)
            {
                i.SetActive(false);
            }

            try
            {
                fronts[f].SetActive(true);
                old_front = f;
            }
            catch
            {
                fronts[0].SetActive(true);
                old_front = -1;
            }
        }
    }

    /// <summary>
    /// Same show-one pattern as SpoilerUpdate, for rear parts.
    /// </summary>
    void RearUpdate(int r)
    {
        if (old_rear != r)
        {
            foreach (var i in rears)
            {
                i.SetActive(false);
            }

            try
            {
                rears[r].SetActive(true);
                old_rear = r;
            }
            catch
            {
                rears[0].SetActive(true);
                old_rear = -1;
            }
        }
    }

    /// <summary>
    /// Shows exhaust e and sets the engine audio clip to the matching sound. Both lookups are
    /// inside the try, so e must be valid in both exhausts and exhaustSounds to avoid the fallback
    /// to index 0. The clip is only assigned here, not played.
    /// </summary>
    void ExhaustUpdate(int e)
    {
        if (old_exhaust != e)
        {
            foreach (var i in exhausts)
            {
                i.SetActive(false);
            }

            try
            {
                exhausts[e].SetActive(true);
                engineSoundSource.clip = exhaustSounds[e];
                old_exhaust = e;
            }
            catch
            {
                exhausts[0].SetActive(true);
                engineSoundSource.clip = exhaustSounds[0];
                old_exhaust = -1;
            }
        }
    }

    /// <summary>
    /// Same show-one pattern as SpoilerUpdate, for side parts.
    /// </summary>
    void SideUpdate(int s)
    {
        if (old_side != s)
        {
            foreach (var i in sides)
            {
                i.SetActive(false);
            }

            try
            {
                sides[s].SetActive(true);
                old_side = s;
            }
            catch
            {
                sides[0].SetActive(true);
                old_side = -1;
            }
        }
    }

    /// <summary>
    /// Same show-one pattern as SpoilerUpdate, for roofs.
    /// </summary>
    void RoofUpdate(int r)
    {
        if (old_roof != r)
        {
            foreach (var i in roofs)
            {
                i.SetActive(false);
            }

            try
            {
                roofs[r].SetActive(true);
                old_roof = r;
            }
            catch
            {
                roofs[0].SetActive(true);
                old_roof = -1;
            }
        }
    }

    /// <summary>
    /// Destroys any existing wheel instances and spawns the prefab at index wheel under every
    /// pivot, storing each one in wheel_objects by pivot order. Unlike WheelUpdate, it neither
    /// checks nor sets old_wheel. Unity defers Destroy to the end of the frame, so the old and new
    /// wheels exist together until then.
    /// </summary>
    void CreateFirstWheels()
    {
        foreach (var i in wheel_objects)
        {
            if (i)
            {
                Destroy(i);
            }
        }

        var index = 0;
        foreach (var i in pivots)
        {
            var newWheel = Instantiate(_wheels[wheel].gameObject, i.transform.position,
                Quaternion.identity, i.transform);
            newWheel.transform.rotation = Quaternion.identity;

            // Without this flag, each instance keeps the prefab's local scale, which the pivot
            // scale set by SetWheelSize then multiplies.
            if (resetWheelSizes)
            {
                newWheel.transform.localScale = Vector3.one;
            }

            wheel_objects[index] = newWheel;

            index++;
        }

        SetSuspension();
    }

    /// <summary>
    /// Rebuilds the wheels the same way as CreateFirstWheels but with index w, and only when w
    /// differs from old_wheel. There is no try here, so an invalid w throws instead of falling
    /// back.
    /// </summary>
    void WheelUpdate(int w)
    {
        if (old_wheel != w)
        {
            foreach (var i in wheel_objects)
            {
                if (i)
                {
                    Destroy(i);
                }
            }

            var index = 0;
            foreach (var i in pivots)
            {
                var newWheel = Instantiate(_wheels[w].gameObject, i.transform.position,
                    Quaternion.identity, i.transform);
                newWheel.transform.rotation = Quaternion.identity;

                if (resetWheelSizes)
                {
                    newWheel.transform.localScale = Vector3.one;
                }

                wheel_objects[index] = newWheel;

                index++;
            }

            old_wheel = w;
            SetSuspension();
        }
    }

    /// <summary>
    /// Sets every marker to -1 so that the next update call for each group runs unconditionally.
    /// </summary>
    void DeleteOlds()
    {
        old_decal = -1;
        old_spoiler = -1; 
        old_hood = -1;
        old_front = -1;
        old_rear = -1;
        old_side = -1;
        old_wheel = -1;
        old_exhaust = -1;
        old_roof = -1;
        old_suspension = -1;
        old_engine = -1;
    }
}
