/*
 * Asks the scene's TileSpawner for one new tile the first time a Player-tagged object collides
 * with this tile. Any later collision spawns nothing.
 */
using UnityEngine;

public class GroundTile : MonoBehaviour
{
    private TileSpawner _mTileSpawner;

    private bool _mIsTileSpawned = false;

    private void Awake()
    {
        _mTileSpawner = FindObjectOfType<TileSpawner>();
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && !_mIsTileSpawned)
        {
            _mTileSpawner.SpawnNewTile();
            _mIsTileSpawned = true;
        }
    }
}
