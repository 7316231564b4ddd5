/*
 * Counts hits from Wave-tagged objects. Each time its health reaches 0 it calls MakeChuanDan on
 * the scene's ChuandanManager and refills, so with 100 health and 10 lost per hit that happens on
 * every tenth hit.
 */
using UnityEngine;

public class Wall : MonoBehaviour {

	// Use this for initialization
    private int _currHp;
    [Tooltip("墙生命值")]
    public int wallHp=100;
    [Tooltip("每次攻击损失生命值")]
    public int singleHpLose=10;
	private void Start () {
	    _currHp = wallHp;
	}
	
	void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Wave")
        {
            _currHp -= singleHpLose;
            if (_currHp <= 0)
            {
                FindObjectOfType<ChuandanManager>().MakeChuanDan();
                _currHp = wallHp;
            }
        }
    }
}
