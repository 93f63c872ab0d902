/*
 * Tracks a pet's sleep, food, play and toilet levels, each clamped from zero to its maximum. Init
 * fills all four, and Update drains every level except play each frame by rate times frame time. A
 * setter commits a value and raises its change event only once the value has moved at least 0.01
 * from the last committed one. Start raises the static OnSetPet before Init, so listeners can
 * subscribe in time to receive the initial values.
 */
using UnityEngine;

public class PetManager : MonoBehaviour
{
    [Header("Sleep Section")]
    [SerializeField]
    private float _sleep;
    [Header("Food Section")]
    [SerializeField]
    private float _food;
    [Header("Play Section")]
    [SerializeField]
    private float _play;
    [Header("Toilet Section")]
    [SerializeField]
    private float _toilet;

    /// <summary>
    /// Uncommitted values returned by the Sleep, Food and Toilet getters, so repeated small changes
    /// add up until they pass the threshold.
    /// </summary>
    private float _pendingSleep, _pendingFood, _pendingToilet;

    private float Sleep
    {
        get => _pendingSleep;
        set
        {
            // Changes under 0.01 are held back without raising an event, so a tiny per-frame drain
            // builds up across frames until it sticks.
            _pendingSleep = value;
            if (System.Math.Abs(value - _sleep) < .01f)
            {
                return;
            }
            
            _sleep = Mathf.Clamp(value, 0, MaxSleep);
            // Resetting pending to the clamped value makes later changes start from the real
            // level: setting 120 with a max of 100 commits 100, and the next drain starts from
            // 100, not 120.
            _pendingSleep = _sleep;
            OnChangeSleep(_sleep);
        }
    }

    private float Food
    {
        get => _pendingFood;
        set
        {
            _pendingFood = value;
            if (System.Math.Abs(value - _food) < .01f)
            {
                return;
            }

            _food = Mathf.Clamp(value, 0, MaxFood);
            _pendingFood = _food;
            OnChangeFood(_food);
        }
    }

    /// <summary>
    /// Play keeps no pending value, so any single change under 0.01 is dropped rather than
    /// accumulated.
    /// </summary>
    private float Play
    {
        get => _play;
        set
        {
            if (System.Math.Abs(value - _play) < .01f)
            {
                return;
            }

            _play = Mathf.Clamp(value, 0, MaxPlay);
            OnChangePlay(_play);
        }
    }

    private float Toilet
    {
        get => _pendingToilet;
        set
        {
            _pendingToilet = value;
            if (System.Math.Abs(value - _toilet) < .01f)
            {
                return;
            }

            _toilet = Mathf.Clamp(value, 0, MaxToilet);
            _pendingToilet = _toilet;
            OnChangeToilet(_toilet);
        }
    }

    /// <summary>
    /// Empty default handlers let the setters invoke these events without a null check when nothing
    /// is subscribed.
    /// </summary>
    public event System.Action<float> OnChangeSleep = f => { };
    public event System.Action<float> OnChangeFood = f => { };
    public event System.Action<float> OnChangePlay = f => { };
    public event System.Action<float> OnChangeToilet = f => { };

    public static event System.Action<PetManager> OnSetPet = f => { };
    public event System.Action<PetManager> OnDestroyPet = f => { };

    private void Start()
    {
        OnSetPet(this);
        Init();
    }

    private void Init()
    {
        // If a serialized value already lies within 0.01 of its maximum, this assignment raises no
        // event for it.
        Toilet = MaxToilet;
        Play = MaxPlay;
        Food = MaxFood;
        Sleep = MaxSleep;
    }

    public float MaxSleep = 100;
    [SerializeField]
    private float _changeSleepPerSecond = 1;
    public float MaxFood = 100;
    [SerializeField]
    private float _changeFoodPerSecond = 1;
    public float MaxPlay = 100;
    [SerializeField]
    private float _changePlayPerSecond = 1;
    public float MaxToilet = 100;
    [SerializeField]
    private float _changeToiletPerSecond = 1;

    private void Update()
    {
        // At 60 fps with a rate of 1, each frame subtracts about 0.0167, which is above 0.01, so
        // an event fires every frame; at 200 fps each frame subtracts 0.005, so a value commits
        // every second frame.
        Sleep -= _changeSleepPerSecond * Time.deltaTime;
        Food -= _changeFoodPerSecond * Time.deltaTime;
        Toilet -= _changeToiletPerSecond * Time.deltaTime;
    }

    private void OnDestroy()
    {
        OnDestroyPet(this);
    }

    /// <summary>
    /// These go through the setters, so additions are clamped and subject to the same threshold.
    /// </summary>
    public void AddFood(float amount) => Food += amount;
    public void AddSleep(float amount) => Sleep += amount;
    public void AddToilet(float amount) => Toilet += amount;

}
