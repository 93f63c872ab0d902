/*
 * Shows an interstitial, then loads the game scene asynchronously and copies the load progress
 * into a fill image each frame until loading finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadManager : MonoBehaviour
{
    [SerializeField] private Image _loadImage;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        AdManager.ShowInter();

        var async = SceneManager.LoadSceneAsync("GameScene");
        while (!async.isDone)
        {
            _loadImage.fillAmount = async.progress;
            yield return null;
        }
    }
}
