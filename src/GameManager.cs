/*
 * Drives the game scene's controls. It toggles the game and pause panels, showing an interstitial
 * when pausing, plays named animator states, cycles music tracks, and returns to the menu after an
 * interstitial. The AudioSource is read from this object in Start, so the music methods depend on
 * Start having run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField] private GameObject _gamePanel;
    [SerializeField] private GameObject _pausePanel;
    [SerializeField] private string[] _animations;
    [SerializeField] private AudioClip[] _musics;
    [SerializeField] private Animator _animator;

    private AudioSource _audioSource;
    private int _currentTrack;

    // Start is called before the first frame update
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    public void Pause(bool pause)
    {
        if (pause) AdManager.ShowInter();

        _gamePanel.SetActive(!pause);
        _pausePanel.SetActive(pause);
    }

    public void Dance(int number)
    {
        _animator.Play(_animations[number]);
    }

    public void PlayMusic(int direction)
    {
        _currentTrack += direction;
        // Mathf.Repeat wraps the index in both directions: with 3 tracks, 2 + 1 gives 0 and 0 - 1
        // gives 2.
        _currentTrack = (int)Mathf.Repeat(_currentTrack, _musics.Length);

        _audioSource.clip = _musics[_currentTrack];
        _audioSource.Play();
    }

    public void PauseMusic()
    {
        if (_audioSource.isPlaying)
            _audioSource.Pause();
        else
            _audioSource.UnPause();
    }

    public void ToMenu()
    {
        AdManager.ShowInter();
        SceneManager.LoadScene("MenuScene");
    }
}
