/*
 * This rotating pickup reports its letter to PlayerProperties when the player's trigger touches it
 * while its sprite is showing. It then spawns particles as its child and hides its sprite.
 */
using UnityEngine;

public class Letter : MonoBehaviour
{

    [SerializeField] private GameObject _mParticles;
    [SerializeField] private string _mLetter;

    private PlayerProperties _mPlayer;

    public float speed = 20f;

    private void Update()
    {
        transform.Rotate(Vector3.back, speed * Time.deltaTime);
    }

    private void Awake()
    {
        _mPlayer = FindObjectOfType<PlayerProperties>();
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        // The enabled sprite serves as the not-yet-collected flag, so each pickup counts only
        // once.
        if (collider.gameObject.tag == "Player" && gameObject.GetComponent<SpriteRenderer>().enabled)
        {
            _mPlayer.AddLetter(_mLetter);

            Instantiate(_mParticles, gameObject.transform);
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
