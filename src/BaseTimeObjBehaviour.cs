/*
 * Drives sprite effects that show how a Chronos timeline is currently running. Start adds a
 * waterfall effect and an RGB colour effect to spriteObj, then picks one through
 * SetIsInTimeControl, depending on whether the timeline's global clock key is "OutOfTime". On each
 * physics step, FixedUpdate either restyles the waterfall when the time scale has changed or
 * pulses the colour effect. Both effect fields are assigned only in Start, so SetIsInTimeControl
 * and FixedUpdate depend on Start having run first.
 */
using UnityEngine;
using Chronos;

/// <summary>
/// 时间控制物体的基类
/// </summary>
public class BaseTimeObjBehaviour : MonoBehaviour
{
    public Timeline timeline;

    public GameObject spriteObj;            // 图片对象
    private _2dxFX_Waterfall mFxInTime;     // 在时间控制状态下
    private _2dxFX_ColorRGB mFXOutOfTime;   // 不在时间控制状态下
    private bool mIsInTimeControl;
    private float mLastTimeScale;
    private ETimeStatus mTimeStatus;

    /// <summary>
    /// 初始化
    /// </summary>
    protected virtual void Start()
    {
        //此方式添加组件，每次运行都会产生一个新组件！
        mFxInTime = spriteObj.AddComponent<_2dxFX_Waterfall>();
        mFXOutOfTime = spriteObj.AddComponent<_2dxFX_ColorRGB>();
        mFxInTime.enabled = false;
        mFXOutOfTime.enabled = false;

        // The "OutOfTime" clock key marks an object that is shown as running outside time control.
        if (timeline.globalClockKey == "OutOfTime")
        {
            Debug.Log(this.name + " OutOfTime................................");
            SetIsInTimeControl(false);
        }
        else
        {
            SetIsInTimeControl(true);
        }
    }

    /// <summary>
    /// 设置当前时间控制状态
    /// </summary>
    /// <param name="is_in_time"></param>
    public void SetIsInTimeControl(bool is_in_time)
    {
        // This flag chooses which branch FixedUpdate takes on every step.
        mIsInTimeControl = is_in_time;

        // After this call exactly one of the two effects is enabled.
        if (is_in_time == false)
        {
            mFxInTime.enabled = false;
            mFXOutOfTime.enabled = true;
        }
        else
        {
            mFxInTime.enabled = true;
            mFXOutOfTime.enabled = false;
        }
    }
	
	/// <summary>
    /// 更新
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (mIsInTimeControl)
        {
            float time_scale = timeline.timeScale;
            // Work is done only when the scale changes, and mLastTimeScale starts at 0, so a
            // timeline that starts at scale 0 is not restyled until its scale changes.
            if (time_scale == mLastTimeScale)
            {
                return;
            }
            if (mFxInTime == null)
            {
                return;
            }

            // At scale 1 none of the branches in ApplyInTimeControlColor match, so switching the
            // effect off here is what clears it when time returns to normal.
            if (time_scale == 1.0f)
            {
                mTimeStatus = ETimeStatus.Normal;
                mFxInTime.enabled = false;
            }
            ApplyInTimeControlColor(time_scale);

            mLastTimeScale = time_scale;
        }
        else
        {
            // The sine runs from -1 to 1, so sin_color runs from -0.5 to 1.5, and red and green
            // get a quarter of it, giving a blue pulse every 2π/3 s or so; for example, at
            // Time.time 0.5, sin(1.5) ≈ 0.997, so sin_color ≈ 1.497 and red = green ≈ 0.374.
            float sin_color = Mathf.Sin(Time.time * 3) + 0.5f;
            mFXOutOfTime._ColorR = sin_color / 4.0f;
            mFXOutOfTime._ColorG = sin_color / 4.0f;
            mFXOutOfTime._ColorB = sin_color;
        }
    }

    /// <summary>
    /// 在时间控制内的颜色属性
    /// </summary>
    /// <param name="t_scale"></param>
    private void ApplyInTimeControlColor(float t_scale)
    {
        // Scale 0 shows red at speed 0.1, a negative scale purple at 0.8, a scale between 0 and 1
        // blue at 0.2, and a scale above 1 green at 1.2; exactly 1 matches no branch and leaves
        // the effect unchanged.
        if (t_scale == 0.0f)
        {//stop    
            mFxInTime.LightColor = new Color(1.0f, 0.2f, 0.2f, 1.0f);
            mFxInTime.enabled = true;
            mFxInTime.Speed = 0.1f;
        }
        else if (t_scale < 0.0f)//rewind    
        {
            mFxInTime.LightColor = new Color(0.8f, 0.25f, 1.0f, 1.0f);
            mFxInTime.enabled = true;
            mFxInTime.Speed = 0.8f;
        }
        else if (t_scale > 0.0f && t_scale < 1.0f)//slow    
        {
            mFxInTime.LightColor =  new Color(0.35f, 0.5f, 0.8f, 1.0f);
            mFxInTime.enabled = true;
            mFxInTime.Speed = 0.2f;
        }
        else if (t_scale > 1.0f)//fast    
        {
            mFxInTime.LightColor = new Color(0.35f, 0.7f, 0.35f, 1.0f);
            mFxInTime.enabled = true;
            mFxInTime.Speed = 1.2f;
        }
    }
}
