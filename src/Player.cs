/*
 * Base class for a player character. Each frame, Update clears the move flag, lets the subclass
 * read input, passes the flag to the Animator and counts down the shot cooldown. Subclasses call
 * Move, StorageForce and ReleaseForce, and Move calls the overridden CheckFaceDir; the base
 * version of CheckFaceDir positions the Front child and flips the sprites. Shots spawn _wave
 * prefabs at Front, aimed along the Back-to-Front vector. GetDamage drives health, death and the
 * game-over screen through DeathEffect, GameOver and AudioManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 玩家类
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Only the four straight values move the player; all eight set facing and the shot offset.
    /// </summary>
    protected enum Direction
    {
        UP,
        UP_RIGHT,
        RIGHT,
        DOWN_RIGHT,
        DOWN,
        DOWN_LEFT,
        LEFT,
        UP_LEFT
    }
    /// <summary>
    /// 生命值最大值
    /// </summary>
    [Tooltip("生命值最大值")]
    [SerializeField]
    private float _maxHp=100;
    /// <summary>
    /// 当前生命值
    /// </summary>
    [Tooltip("当前生命值")]
    [SerializeField]public float _currHp;
    /// <summary>
    /// Prefab that Reset spawns in place of this object.
    /// </summary>
    public GameObject player;
    /// <summary>
    /// 正常移动速度
    /// </summary>
    [Tooltip("正常移动速度")]
    [SerializeField]
    public float _normalSpeed = 3;
    /// <summary>
    /// 蓄力的速度
    /// </summary>
    [Tooltip("蓄力的速度")]
    [SerializeField]
    public float _storSpeed = 1;
    public float _speed = 3;

    [SerializeField]
    public GameObject _wave;

    //当前面朝方向
    protected Direction _currFaceDir;
    /// <summary>
    /// Set by Move during InputHandle and cleared at the start of each Update, so it is true only
    /// on frames with movement input.
    /// </summary>
    protected bool _isMove;
    [Tooltip("发射位置突出人物的距离")]
    [SerializeField]
    public float _shootOffset;//子弹发出来点离人物的距离
    /// <summary>
    /// 蓄力槽增长速度(每秒增加百分比)
    /// </summary>
    [Tooltip("蓄力槽增长速度(每秒增加百分比)")]
    [SerializeField]
    private float _shootForceIncreaseSpeed = 20;
    /// <summary>
    /// Charge from 0 toward _maxShootForce. StorageForce adds to it and ReleaseForce zeroes it.
    /// </summary>
    [SerializeField]
    protected float _currShootForce;
    private float _maxShootForce = 100;
    /// <summary>
    /// 蓄力之后最多发射多少
    /// </summary>
    [Tooltip("蓄力之后最多发射多少")]
    [SerializeField]
    public int _maxShootCount = 3;

    /// <summary>
    /// 基础波冷却时间
    /// </summary>
    [Tooltip("基础波冷却时间")]
    [SerializeField]
    private float _baseShootColdTime;
    /// <summary>
    /// Seconds left before another shot or charge; StorageForce, ReleaseForce and Fire all return
    /// early while it is above 0.
    /// </summary>
    public float currColdTime;
    private float _forceBarYScale=0.07f;
    /// <summary>
    /// Charge indicators lit by StorageForce: indices 0 and 1 for a maximum of two shots, and 2 to
    /// 4 for three, so the list needs five entries when _maxShootCount is 3.
    /// </summary>
    public List<GameObject> _forceStar;

    [Tooltip("低于该生命值触发特殊音效")]
    public float limitHpBGM = 0;

    /// <summary>
    /// Captured in Start and used by Reset as the respawn point.
    /// </summary>
    private Vector3 _spawnPosition;
    // Use this for initialization
    public virtual void Start ()
    {
        _currHp = _maxHp;
        _spawnPosition = transform.position;
        _speed = _normalSpeed;
    }
	
    // Update is called once per frame
    public virtual void Update () {
        _isMove = false;
        InputHandle();
        PlayAnim();
        // The cooldown ticks after input, so a shot fired this frame already has this frame's
        // deltaTime taken off its cooldown.
        FireCold();
    }

    /// <summary>
    /// 输入处理
    /// </summary>
    protected virtual void InputHandle()
    {
        
    }

    /// <summary>
    /// 攻击
    /// </summary>
    protected virtual void Fire()
    {
        if (currColdTime > 0)
            return;
        FindObjectOfType<AudioManager>().PlayAudio(AudioManager.Audio.SHOOT,false);
        // The wave starts at the Front child's world position and receives the facing vector and
        // this GameObject.
        var wave=GameObject.Instantiate(_wave, transform.FindChild("Front").position, Quaternion.identity);
        wave.GetComponent<Wave>().Init(CalFaceDir(), this.gameObject);
        transform.FindChild("Head").GetComponent<Animator>().SetTrigger("isScream");
        currColdTime = _baseShootColdTime;
    }
	
    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="dir"></param>
    protected void Move(Direction dir)
    {
        _isMove = true;
        switch (dir)
        {
            case Direction.UP:
                // Translate defaults to local space, so movement follows the object's own axes;
                // with _speed 3, a 0.02 s frame moves 0.06 units.
                this.transform.Translate(0, _speed* Time.deltaTime, 0);
                break;
            case Direction.DOWN:
                this.transform.Translate(0, -_speed* Time.deltaTime, 0);
                break;
            case Direction.LEFT:
                this.transform.Translate(-_speed* Time.deltaTime, 0, 0);
                break;
            case Direction.RIGHT:
                this.transform.Translate(_speed* Time.deltaTime, 0, 0);
                break;
        }

        // Called on every Move, so holding two keys recomputes facing twice a frame with the same
        // result.
        CheckFaceDir();
    }

    /// <summary>
    /// 计算人物面朝方向
    /// </summary>
    /// <returns></returns>
    private Vector2 CalFaceDir()
    {
        var frontPos = transform.FindChild("Front").localPosition;
        var backPos = transform.FindChild("Back").localPosition;
        // For example, with Back at the local origin and Front at (-s, s) for UP_LEFT, this gives
        // about (-0.707, 0.707).
        return (frontPos - backPos).normalized;
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <param name="dam"></param>
    public void GetDamage( float dam)
    {
		// The hit sound plays on every call, even after death.
		FindObjectOfType<AudioManager>().PlayAudio(AudioManager.Audio.HIT, false);
        var wasAlive = _currHp > 0;
        _currHp -= dam;
        // Die runs before BeHit, so the hit animation is still triggered on the killing blow;
        // health can go below zero, and later hits don't run Die again.
        if (wasAlive && _currHp <= 0)
        {
            Die();
        }
        BeHit();
    }
    /// <summary>
    /// 检查面朝方向
    /// </summary>
    protected virtual void CheckFaceDir()
    {
        // Diagonal offsets use _shootOffset on both axes, so Front sits s·√2 from the center on
        // diagonals (1.41 for s = 1) and s on straight directions.
        Vector3 pos = new Vector3(0, _shootOffset);
        switch (_currFaceDir)
        {
            case Direction.UP:
                pos = new Vector3(0, _shootOffset, 0);
                break;
            case Direction.UP_LEFT:
                pos = new Vector3(-_shootOffset, _shootOffset, 0);
                break;
            case Direction.UP_RIGHT:
                pos = new Vector3(_shootOffset, _shootOffset, 0);
                break;
            case Direction.DOWN:
                pos = new Vector3(0, -_shootOffset, 0);
                break;
            case Direction.DOWN_LEFT:
                pos = new Vector3(-_shootOffset, -_shootOffset, 0);
                break;
            case Direction.DOWN_RIGHT:
                pos = new Vector3(_shootOffset, -_shootOffset, 0);
                break;
            case Direction.LEFT:
                pos = new Vector3(-_shootOffset, 0, 0);
                break;
            case Direction.RIGHT:
                pos = new Vector3(_shootOffset, 0, 0);
                break;
        }

        // CalFaceDir reads this localPosition, so the shot direction comes entirely from this
        // placement.
        transform.FindChild("Front").localPosition = pos;
        Flip();
    }

    /// <summary>
    /// 给animator传值
    /// </summary>
    private void PlayAnim()
    {
        GetComponent<Animator>().SetBool("isMove", _isMove);
    }

    /// <summary>
    /// 翻转
    /// </summary>
    private void Flip()
    {
        // Sprites flip only when facing changes side, so UP and DOWN keep whichever flip was last
        // set. Only Body's flip state is read, and Head is set to match it.
        if (!transform.FindChild("Body").GetComponent<SpriteRenderer>().flipX)
        {
            if (_currFaceDir == Direction.DOWN_LEFT
                || _currFaceDir == Direction.LEFT
                || _currFaceDir == Direction.UP_LEFT)
            {
                transform.FindChild("Body").GetComponent<SpriteRenderer>().flipX = true;
                transform.FindChild("Head").GetComponent<SpriteRenderer>().flipX = true;
                
            }
        }

        if (transform.FindChild("Body").GetComponent<SpriteRenderer>().flipX)
        {
            if (_currFaceDir == Direction.DOWN_RIGHT
                || _currFaceDir == Direction.RIGHT
                || _currFaceDir == Direction.UP_RIGHT)
            {
                transform.FindChild("Body").GetComponent<SpriteRenderer>().flipX = false;
                transform.FindChild("Head").GetComponent<SpriteRenderer>().flipX = false;
            }
        }
    }

    protected void FireCold()
    {
        // Counts down and clamps at 0, so a negative remainder never carries into the next shot.
        if (currColdTime > 0)
        {
            currColdTime -= Time.deltaTime;
        }
        else
        {
            currColdTime = 0;
        }
    }

    protected void StorageForce()
    {
        if (currColdTime > 0)
            return;
        // The looping STORAGE sound starts only on the first charging frame, while the charge is
        // still 0.
        if (_currShootForce <= 0)
        {
			FindObjectOfType<AudioManager>().PlayAudio(AudioManager.Audio.STORAGE,true);
        }
        _speed = _storSpeed;
        // With an increase of 20 per second and a maximum of 100, holding the key for about five
        // seconds passes the maximum and calls ReleaseForce automatically. The charge is 0 after
        // that call, so the star checks below light nothing on that frame.
        _currShootForce += _shootForceIncreaseSpeed * Time.deltaTime;
        if (_currShootForce > _maxShootForce)
        {
            ReleaseForce();
        }
        
        // With three shots the thresholds are 33.3 and 66.7, so a charge of 50 lights index 3.
        // Stars stay lit until ReleaseForce turns them all off.
        if (_maxShootCount == 2)
        {
            if (_currShootForce > 0 && _currShootForce <= _maxShootForce/2)
            {
                _forceStar[0].SetActive(true);
            }
            if (_currShootForce > _maxShootForce/2 && _currShootForce <= _maxShootForce)
            {
                _forceStar[1].SetActive(true);
            }
        }
        else if (_maxShootCount == 3)
        {
            if (_currShootForce > 0 && _currShootForce <= _maxShootForce / 3)
            {
                _forceStar[2].SetActive(true);
            }
            if (_currShootForce > _maxShootForce / 3 && _currShootForce <= _maxShootForce*2 / 3)
            {
                _forceStar[3].SetActive(true);
            }
            if (_currShootForce > _maxShootForce*2 / 3 && _currShootForce <= _maxShootForce)
            {
                _forceStar[4].SetActive(true);
            }
        }
    }

    protected void ReleaseForce()
    {
        if (currColdTime > 0)
            return;
        // A charge of 50 or less, including an untouched 0, fires a single wave through Fire. Fire
        // already sets the cooldown, and it is set again here to the same value.
        if (_currShootForce <= 50)
        {
	        FindObjectOfType<AudioManager>().StopAudio(AudioManager.Audio.STORAGE);
            Fire();
            _speed = _normalSpeed;
            currColdTime = _baseShootColdTime;
            _currShootForce = 0;
            foreach (var star in _forceStar)
            {
                star.SetActive(false);
            }
        }
        else
        {
	        FindObjectOfType<AudioManager>().StopAudio(AudioManager.Audio.STORAGE);
	        FindObjectOfType<AudioManager>().PlayAudio(AudioManager.Audio.SHOOT,false);
            _speed =_normalSpeed;
            // For example, three shots with a charge of 80 give (int)(3 × 0.8) = 2 waves, and an
            // automatic release just over 100 gives 3. All waves spawn at the same point with the
            // same direction.
            var count = (int) (_maxShootCount * (_currShootForce / _maxShootForce));
            for (int i = 0; i < count; i++)
            {
                var wave=GameObject.Instantiate(_wave, transform.FindChild("Front").position, Quaternion.identity);
                wave.GetComponent<Wave>().Init(CalFaceDir(), this.gameObject);
                transform.FindChild("Head").GetComponent<Animator>().SetTrigger("isScream");
            }
            currColdTime =_baseShootColdTime;
            _currShootForce = 0;
            foreach (var star in _forceStar)
            {
                star.SetActive(false);
            }
        }
    }

    private void Die()
    {
        // Requires a DeathEffect and a GameOver in the scene; FindObjectOfType returns null
        // otherwise and the call throws.
        FindObjectOfType<DeathEffect>().StartDeathEffect(transform.position);
        GameOver();
    }

    public void BeHit()
    {
        GetComponent<Animator>().SetTrigger("beHit");
    }

    public void Reset()
    {
        _currHp = _maxHp;
        transform.position = _spawnPosition;
        // The replacement is a fresh prefab instance whose own Start sets its health and records
        // this position as its spawn point. Its name is copied from the object being destroyed.
        var go = GameObject.Instantiate(player, transform.position, Quaternion.identity);
        go.name = gameObject.name;
        GameObject.Destroy(this.gameObject);
    }

    public void GameOver()
    {
        // Enabling the image starts GameOver's timer and its wait for a key press.
        FindObjectOfType<GameOver>().im.enabled = true;
        FindObjectOfType<AudioManager>().StopAudio(AudioManager.Audio.BATTLE_BGM);
        FindObjectOfType<AudioManager>().PlayAudio(AudioManager.Audio.START_GAME,false);
    }
}
