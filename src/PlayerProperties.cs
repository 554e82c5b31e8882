/*
 * Holds the player's shared flags and tracks progress in spelling the target word from picked-up
 * letters. Each correct next letter is appended to the shown text and plays the pick sound. Any
 * other letter clears all progress. Completing the word calls Die, which shows the end screen and
 * sets IsGameOver, and that halts PlayerController's movement.
 */
using TMPro;
using UnityEngine;

public class PlayerProperties : MonoBehaviour
{
    public bool IsStaying = false;
    public bool IsDown = false;
    public bool IsGameOver = false;

    [SerializeField] private GameObject _mEndGameScreen;
    [SerializeField] private TextMeshProUGUI _mProgressText;

    [SerializeField] private AudioSource _mErrorSound;
    [SerializeField] private AudioSource _mPickSound;

    /// <summary>
    /// The target word, spelled in order.
    /// </summary>
    private static readonly string[] Sacrifice = { "S", "A", "C", "R", "I", "F", "I", "C", "E" };

    private int _mCollectProgress = 0;

    public string CollectedLetters = string.Empty;

    public void Die()
    {
        Debug.Log("GAME OVER!");

        _mEndGameScreen.SetActive(true);
        IsGameOver = true;
    }

    public void AddLetter(string letter)
    {
        if (Sacrifice[_mCollectProgress] == letter)
        {
            CollectedLetters = CollectedLetters + letter;
            Debug.Log("letter added " + CollectedLetters);
            _mPickSound.Play();
            _mCollectProgress++;
        }
        else
        {
            _mCollectProgress = 0;

            Debug.Log("wrong letter " + CollectedLetters);
            _mErrorSound.Play();
            CollectedLetters = string.Empty;
        }

        _mProgressText.text = CollectedLetters;

        // The completed word ends the run through Die.
        if (_mCollectProgress == Sacrifice.Length)
        {
            Die();
        }
    }
}
