/*
 * Fits the camera viewport to a fixed aspect ratio, moves the player right by a step each frame,
 * and switches between an upper and a lower lane with the arrow keys. A repeating invoke grows the
 * step over time. The game-over, lane and staying flags are shared through PlayerProperties.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    private PlayerProperties _mPlayer;

    [SerializeField] private AudioSource _mFoodSound;
    [SerializeField] private AudioSource _mToiletSound;
    [SerializeField] private AudioSource _mSleepSound;

    [SerializeField] private Camera _mCamera;

    private float _mPlayerSpeed = 0.05f;

    private void Start()
    {
        float targetaspect = 2.1653333f;

        float windowaspect = (float)Screen.width / Screen.height;

        // For example, a 16:9 window gives 1.7778 / 2.1653 ≈ 0.821, which is under 1. The viewport
        // therefore keeps full width at 82% height, with y ≈ 0.09 to centre it.
        float scaleheight = windowaspect / targetaspect;

        if (scaleheight < 1.0f)
        {
            Rect rect = _mCamera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            _mCamera.rect = rect;
        }
        else
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = _mCamera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            _mCamera.rect = rect;
        }
    }

    private void Awake()
    {
        _mPlayer = FindObjectOfType<PlayerProperties>();

        // After 5 seconds, and then every 2 seconds, the step grows by 0.001 unless the player is
        // staying.
        InvokeRepeating("IncreaseSpeed", 5f, 2f);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
                SceneManager.LoadScene("MainMenuScene");

        if (_mPlayer.IsGameOver)
        {
            return;
        }

        transform.position += new Vector3(_mPlayerSpeed, 0f, 0f);

        // Holding Down moves the player only once because IsDown guards it. The drop and the rise
        // are both 3.5, so the player returns to the same height.
        if (Input.GetKey(KeyCode.DownArrow) && !_mPlayer.IsDown)
        {
            _mPlayer.IsDown = true;
            transform.position += new Vector3(0f, -3.5f, 0f);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) && _mPlayer.IsDown)
        {
            _mPlayer.IsDown = false;

            transform.position += new Vector3(0f, 3.5f, 0f);
        }
    }

    private void IncreaseSpeed()
    {
        if (!_mPlayer.IsStaying)
        {
            _mPlayerSpeed += 0.001f;

            _mPlayerSpeed = Mathf.Clamp(_mPlayerSpeed, 0f, 0.5f);
        }
    }
}
