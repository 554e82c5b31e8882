/*
 * Keeps the camera at the horizontal offset from the player that it had at start, while pinning
 * the camera's height to zero.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] private GameObject _mPlayer;

    private Vector3 offset;

    private void Start()
    {
        offset = transform.position - _mPlayer.transform.position;
    }

    private void LateUpdate()
    {
        transform.position = _mPlayer.transform.position + offset;
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }
}
