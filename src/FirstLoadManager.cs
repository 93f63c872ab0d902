/*
 * Fills a progress image in random steps lasting 0.05 to 0.3 seconds until two seconds pass, then
 * shows an interstitial and opens the menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstLoadManager : MonoBehaviour
{
    [SerializeField] private Image _loadImage;

    private IEnumerator Start()
    {
        float time = 0f;

        while (time < 2)
        {
            float t = Random.Range(0.05f, 0.3f);
            time += t;
            // The last step can overshoot: 1.9 plus 0.25 gives a fill of 1.075.
            _loadImage.fillAmount = time / 2f;

            yield return new WaitForSeconds(t);
        }

        AdManager.ShowInter();
        SceneManager.LoadScene("MenuScene");
    }
}
