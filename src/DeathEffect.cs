/*
 * Creates a slow-motion moment on a death. StartDeathEffect places a camera zoom trigger at the
 * given point and starts easing Time.timeScale down, and FixedUpdate later eases the scale back to
 * 1.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Sprites;
using UnityEngine.EventSystems;

/// <summary>
/// 死亡效果类，
/// </summary>
public class DeathEffect : MonoBehaviour
{
    [SerializeField]
    private ProCamera2DTriggerZoom _proCamera2DTriggerZoomPrefab;
    /// <summary>
    /// Instantiated on first use, then reused and moved for later deaths.
    /// </summary>
    private ProCamera2DTriggerZoom _proCamera2DTriggerZoom;
    private bool _startDeathEffect;
    [Tooltip("目标时间速率（1表示和实际时间一样）")]
    public float targetTimeScale = 0.2f; //目标时间速率（1表示和实际时间一样）
    [Tooltip("持续时间")]
    [SerializeField]
    private float _duration = 1;//持续时间

    void FixedUpdate()
    {
        if (_startDeathEffect)
        {
            //前一半时间内减速
            if (Time.timeScale > targetTimeScale)
            {
                // Each step lowers the scale by (1 - target) / _duration per second. With 0.2 and
                // 1 that is 0.8 per second, so going from 1 to 0.2 takes about one second of
                // scaled time, and the last step can dip slightly below the target.
                Time.timeScale -= (1 - targetTimeScale) / _duration * Time.deltaTime;
            }
            else //修正
            {
                _startDeathEffect = false;
                // Moving the trigger far away instead of destroying it keeps the instance for the
                // next call.
                _proCamera2DTriggerZoom.transform.position=new Vector3(9999f,9999f,0);
		
            }
        }
        else
        {
            // This branch runs on every fixed step while no effect is active. Any lower timeScale
            // is raised back toward 1 at the same rate and then snapped to exactly 1.
            if (Time.timeScale < 1) //后一半时间内回复到正常速度
                Time.timeScale += (1 - targetTimeScale) / _duration * Time.deltaTime;
            else //修正
                Time.timeScale = 1;
        }
	}

    //启动特效
    public void StartDeathEffect(Vector3 pos)
    {
        _startDeathEffect = true;
        if (_proCamera2DTriggerZoom == null)
        {
            _proCamera2DTriggerZoom = GameObject.Instantiate(_proCamera2DTriggerZoomPrefab,pos,Quaternion.identity);
        }
        else
        {
            _proCamera2DTriggerZoom.transform.position = pos;
        }
    }
}
