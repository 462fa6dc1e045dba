/*
 * Loads sceneName once Escape has been held for holdTime seconds, filling progressImage with the
 * fraction held so far. Releasing the key resets the progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HoldToLeave : MonoBehaviour
{
    [SerializeField] private float holdTime = 2f;
    [SerializeField] private string sceneName;
    [SerializeField] private Image progressImage;

    private float timer = 0f;

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            timer += Time.deltaTime;
            // Example: holdTime 2 with one second held gives a fill of 0.5.
            progressImage.fillAmount = timer / holdTime;

            if (timer >= holdTime)
            {
                SceneManager.LoadScene(sceneName);
            }
        }
        else
        {
            timer = 0f;
            progressImage.fillAmount = 0f;
        }
    }
}
