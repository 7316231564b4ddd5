using UnityEngine;

/// <summary>
/// A wave shouted by a player: it flies straight on, passes its owner and other waves, hurts a
/// player that it hits and is gone after any hit.
/// </summary>
public class Wave : MonoBehaviour
{
    [Tooltip("飞行速度")]
    [SerializeField]
    private float _speed = 5;
    [Tooltip("伤害")]
    [SerializeField]
    private float _damage = 10;
    private Vector2 _dir;
    private GameObject _owner;

    public void Init(Vector2 dir, GameObject owner)
    {
        _dir = dir;
        _owner = owner;
        FindObjectOfType<AudioManager>().PlayWaveAudio();
    }

    void Update()
    {
        transform.Translate(_dir.x * _speed * Time.deltaTime, _dir.y * _speed * Time.deltaTime, 0);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // A charged release starts several waves at one point, so waves pass each other.
        if (other.gameObject == _owner || other.gameObject.tag == "Wave")
            return;
        var player = other.gameObject.GetComponent<Player>();
        if (player != null)
            player.GetDamage(_damage);
        GameObject.Destroy(this.gameObject);
    }
}
