/*
 * Clicking this object's collider plays the click sound, waits one second so the sound can be
 * heard, and then loads MainScene. Pressing Escape quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MiniGameController : MonoBehaviour
{
    [SerializeField] private AudioSource _mClickSound;

    private void OnMouseDown()
    {
        StartCoroutine(LoadGame());
    }

    private IEnumerator LoadGame()
    {
        _mClickSound.Play();

        yield return new WaitForSeconds(1f);

        SceneManager.LoadScene("MainScene");
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
                Application.Quit();
    }
}
