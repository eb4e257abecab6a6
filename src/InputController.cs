/*
 * Holds one shared input state for a racing game. It provides tilt-based steering, plus
 * accelerate, brake, drift and item flags that other code sets and reads through properties.
 * Callers reach the shared object through Instance, which creates it on first use. Shakes are
 * counted only while CheckShake is true and InputUpdate is called every frame. Setting CheckShake
 * to true zeroes the count and the per-axis thresholds, and ResetShaking stops counting.
 */
using UnityEngine;
using System;

public enum InputControllerType
{
    A = 0,
    B,
    ARROW,
    SLIDE,
}

public struct PerAirData
{
	public Matrix4x4 trans;
	public int uvIdx;
	public void Initialize()
	{
		trans = Matrix4x4.identity;
	}
}


/// <summary>
/// InputControllerクラス.
/// </summary>
public class InputController
{
    public const int DEFAULT_CONTROLLER = 1;

    private bool analogSteer_ = false;

    private float left_ = 0f;
    private float right_ = 0f;

    /// <summary>
    /// Starts true, so Accel reads true until something sets it false.
    /// </summary>
    private bool acc_ = true;    //自動加速のｏｎｏｆｆ

    private bool drift_ = false;


    private bool break_ = false;

    private bool itemSlot_ = false;


    private InputControllerType type_ = InputControllerType.A;

    protected float direction_ = 0.0f;

    public float deadZone_ = 0.1f;

    /// <summary>
    /// With 2.86, a tilt of 0.35 gives -1.001, which is clamped to -1, so full lock is reached at
    /// about 0.35 of tilt.
    /// </summary>
    public float steerMultiplier_ = 2.86f;

    public bool automaticAccel_ = false; //自動加速？

    #region シェイク
    private int shakeCount_ = 0;
    private bool isCheckShake_ = false;
    /// <summary>
    /// Per-axis threshold whose sign flips after each counted swing, so the next count on that axis
    /// needs a swing past 0.1 the other way.
    /// </summary>
    private Vector3 targetAcceleration_ = new Vector3(0.1f, 0.1f, 0.1f);
    #endregion シェイク


    public InputController()
    {
        type_ = InputControllerType.A;
    }


	public static InputController instance_ = null;

	/// <summary>
	/// Instance.
	/// </summary>
	public static InputController Instance{
		get{
			// Creates the object on first read, and every later read returns that same object
			// until instance_ is replaced.
			if(instance_ == null){
				instance_ = new InputController();
			}
			return instance_;
		}
	}

    #region プロパティ


    /// <summary>
    /// AnalogSteer.
    /// </summary>
    public bool AnalogSteer
    {
        get { return analogSteer_; }
        set { analogSteer_ = value; }
    }

    /// <summary>
    /// Acc.
    /// </summary>
    public bool Accel
    {
        get { return acc_; }
        set { acc_ = value; }
    }

    /// <summary>
    /// Left.
    /// </summary>
    public float Left
    {
        get { return left_; }
        set { left_ = value; }
    }

    /// <summary>
    /// Right.
    /// </summary>
    public float Right
    {
        get { return right_; }
        set { right_ = value; }
    }

    /// <summary>
    /// Drift.
    /// </summary>
    public bool Drift
    {
        get { return drift_; }
        set { drift_ = value; }
    }

    /// <summary>
    /// Break.
    /// </summary>
    public bool Break
    {
        get { return break_; }
        set { break_ = value; }
    }

    /// <summary>
    /// ItemSlot.
    /// </summary>
    public bool ItemSlot
    {
        get { return itemSlot_; }
        set { itemSlot_ = value; }
    }

    /// <summary>
    /// Type.
    /// </summary>
    public InputControllerType Type
    {
        get { return type_; }
        set { type_ = value; }
    }

    #endregion プロパティ
    /// <summary>
    /// InputUpdate.
    /// </summary>
    public void InputUpdate()
    {
        //加速度センサの反応をカウント
        this.UpdateShaking();

    }

    /// <summary>
    /// GetDirection.
    /// </summary>
    public float GetDirection()
    {
        Debug.Log("OH!!! GetDirection!!");
        // When analog steering is off, this always returns 0.
        if (this.analogSteer_)
        {
            var x = Input.acceleration.x;

            // Tilt within plus or minus deadZone_ returns 0. The sign is inverted, so x = 0.2
            // gives -0.572.
            if (x > deadZone_)
            {

                return Math.Max(-1.0f, -1.0f * steerMultiplier_ * x);
            }
            else if (x < -deadZone_)
            {

                // Mirror of the branch above: x = -0.5 gives 1.43, which is clamped to 1.
                return Math.Min(1.0f, -1.0f * steerMultiplier_ * x);
            }
        }
        return 0.0f;
    }

    /// <summary>
    /// GetShakeCount.
    /// </summary>
    public int GetShakeCount(){
		return shakeCount_;
	}

	#region シェイク確認

	/// <summary>
	/// CheckShake.
	/// trueのとき、カウントをリセットし、加速度センサの判定値をリセットする。
	/// true:測定開始 false:測定終了
	/// </summary>
	public bool CheckShake{
		get {
			return isCheckShake_;	
		}
        set
        {
            isCheckShake_ = value;
            // Only switching on resets the count, so after switching off the count can still be
            // read.
            if (isCheckShake_)
            {
                targetAcceleration_ = new Vector3(0.1f, 0.1f, 0.1f);
                shakeCount_ = 0;
            }
        }
    }
    /// <summary>
    /// UpdateShaking.
    /// </summary>
    protected void UpdateShaking()
    {
        if (!isCheckShake_)
        {
            return;
        }

        Vector3 accel = Input.acceleration;

        // The three axes are checked separately, so one frame can add up to 3.
        for (int i = 0; i < 3; i++)
        {
            // With a target of +0.1, accel 0.5 counts and the target becomes -0.1. Accel 0.3 then
            // fails until a reading below -0.1 arrives.
            if (Mathf.Abs(targetAcceleration_[i]) < Mathf.Abs(accel[i]) && targetAcceleration_[i] * accel[i] > 0.0f)
            { // シャッフル
                shakeCount_++;
                targetAcceleration_[i] *= -1;
            }
        }
    }

	/// <summary>
	/// ResetShaking.
	/// カウントをリセットし、測定を終了する
	/// </summary>
	public void ResetShaking(){
        // This zeroes the count, unlike setting CheckShake to false. The thresholds are left as
        // they are until CheckShake is next set true.
        shakeCount_ = 0;
        isCheckShake_ = false;
	}
	#endregion シェイク確認
}
