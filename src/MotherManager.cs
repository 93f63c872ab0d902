/*
 * Lets the player use nearby objects on a pet. Trigger colliders record the name of the object
 * entered, Update shows the use button for the known names, and UseObject toggles the bottle,
 * basket or light, or hands the held item to the pet. The pet reference arrives through the
 * PetManager.OnSetPet event, so Update and UseObject need it to have fired first. While the light
 * is off, sleep refills by 10% of its maximum every second.
 */
using UnityEngine;

public class MotherManager : MonoBehaviour
{
    [SerializeField] private GameObject _bottle;
    [SerializeField] private GameObject _basket;
    [SerializeField] private GameObject _child;
    [SerializeField] private GameObject _triggerButton;
    [SerializeField] private Light _light;

    private string _currentTrigger;
    private PetManager _pet;

    void Awake()
    {
        PetManager.OnSetPet += OnSetPet;
    }

    private void OnDestroy()
    {
        PetManager.OnSetPet -= OnSetPet;
    }

    private void OnSetPet(PetManager pet)
    {
        _pet = pet;
    }

    // Update is called once per frame
    void Update()
    {
        switch (_currentTrigger)
        {
            case "bottle":
            case "vedro":
            case "child":
            case "turn":
                _triggerButton.SetActive(true);
                break;

            default:
                _triggerButton.SetActive(false);
                break;
        }

        if (!_light.enabled)
            _pet.AddSleep(0.1f * _pet.MaxSleep * Time.deltaTime);
    }

    public void UseObject()
    {
        switch (_currentTrigger)
        {
            case "bottle":
                _bottle.SetActive(!_bottle.activeSelf);
                break;

            case "vedro":
                _basket.SetActive(!_basket.activeSelf);
                break;

            case "turn":
                _light.enabled = !_light.enabled;
                break;

            case "child":
                // The bottle takes priority over the basket. Each item adds 30% of its maximum and
                // is then hidden. With neither active, the pet and child objects swap visibility.
                if (_bottle.activeSelf)
                {
                    _pet.AddFood(0.3f * _pet.MaxFood);
                    _bottle.SetActive(false);
                }
                else if(_basket.activeSelf)
                {
                    _pet.AddToilet(0.3f * _pet.MaxToilet);
                    _basket.SetActive(false);
                }
                else
                {
                    _pet.gameObject.SetActive(!_pet.gameObject.activeSelf);
                    _child.SetActive(!_child.activeSelf);
                }
                break;

            default:
                _triggerButton.SetActive(false);
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the last entered collider's name is kept, and leaving any trigger clears it even if
        // another is still overlapped.
        _currentTrigger = other.name;
    }

    private void OnTriggerExit(Collider other)
    {
        _currentTrigger = string.Empty;
    }
}
