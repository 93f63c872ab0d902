/*
 * Shows a pet's sleep, food and toilet levels as image fill amounts. It attaches to whichever pet
 * raises the static OnSetPet and detaches its handlers when that pet raises OnDestroyPet.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetVitals : MonoBehaviour
{
    private PetManager _pet;
    [SerializeField]
    private Image _sleep;
    [SerializeField]
    private Image _food;
    [SerializeField]
    private Image _toilet;

    /// <summary>
    /// Subscribing in Awake puts the handler in place before a pet loaded with this object raises
    /// OnSetPet from its Start.
    /// </summary>
    private void Awake()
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
        _pet.OnChangeSleep += OnChangeSleep;
        _pet.OnChangeFood += OnChangeFood;
        _pet.OnChangeToilet += OnChangeToilet;
        pet.OnDestroyPet += OnDestroyPet;
    }

    private void OnDestroyPet(PetManager pet)
    {
        _pet.OnChangeSleep -= OnChangeSleep;
        _pet.OnChangeFood -= OnChangeFood;
        _pet.OnChangeToilet -= OnChangeToilet;
    }

    private void OnChangeSleep(float sleep)
    {
        // Fill is the level divided by its maximum: a level of 25 with a max of 100 gives 0.25.
        _sleep.fillAmount = sleep / _pet.MaxSleep;
    }

    private void OnChangeToilet(float toilet)
    {
        _toilet.fillAmount = toilet / _pet.MaxToilet;
    }

    private void OnChangeFood(float food)
    {
        _food.fillAmount = food / _pet.MaxFood;
    }
}
