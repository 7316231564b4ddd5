using UnityEngine;

/// <summary>
/// Makes the pickup that a worn-down wall leaves, at this object's position; callers find it with
/// FindObjectOfType, so one instance is expected in the scene.
/// </summary>
public class ChuandanManager : MonoBehaviour
{
    [Tooltip("道具预制体")]
    [SerializeField]
    private GameObject _chuandanPrefab;

    public void MakeChuanDan()
    {
        GameObject.Instantiate(_chuandanPrefab, transform.position, Quaternion.identity);
        FindObjectOfType<AudioManager>().PlayAudio(AudioManager.Audio.APPEAR_ITEM, false);
    }
}
