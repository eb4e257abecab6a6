/*
 * Runs one homing rocket as a state machine. Initialize reads the launching and target kart
 * indices, places the rocket on the launcher and shows the fly object. Update first lifts the
 * rocket above the launcher for the staying time. It then flies it along a cubic Bezier whose end
 * is re-aimed at the target every frame, with an added arc. At the end of its lifetime it shows
 * the explosion object, sends the apply-item message to the target and deactivates once the
 * explosion animation ends. ObjectSetting must fill itemObjects_ and toPlayer_ before Initialize
 * uses them.
 */
using UnityEngine;

public class GoItemRocket : ItemBasicController
{
	enum State
	{
		NONE = 0,								// 初期状態NONE
		FLY	,									// 飛んでいる
		EXPLORE ,									// ダメージ処理
		DESTROY ,
	}

	enum FxType
	{
		FIRE ,
		EXPLORE ,
	}

	private enum ItemObject
	{
		FLY ,									// 飛んでいる
		EXPLORE ,
		SIZE ,
	}



	float lifeTime_ = 2.0f;
	float stayingTime_ = 0.4f;
	/// <summary>
	/// Bezier control points: launch point, a point far ahead, a point ahead of the target, and the
	/// target itself.
	/// </summary>
	private Vector3[] ctrlPtr = new Vector3[4];

	int srcKartIndex_;									// 発射した人
	int targetKartIndex_;								// 狙った人
	float tick_;
	int flyState_; // 0 stay 1 fly
	Transform srcKartTrans_;
	Transform dstKartTrans_;

	State state_;

	ApplyItemParam applyItemParam_;
	private MonoBehaviourMessage2Param<GameItem,ApplyItemParam> toPlayer_;

	// Obj
	private GameObject[] itemObjects_ = new GameObject[(int)ItemObject.SIZE];

	// object
	public override void Initialize( ItemParam param )
	{
		ItemRocketParam rocketparam = param as ItemRocketParam;
		// Lifetime and staying time are reset here because the rise phase subtracts from
		// lifeTime_.
		lifeTime_ = 2.0f; // reset
		stayingTime_ = 0.4f;
		tick_ = 0.0f;
		flyState_ = 0;

		if( rocketparam != null )
		{
			base.Initialize( param );

			srcKartIndex_ = rocketparam.srcKartIndex_;
			targetKartIndex_ = rocketparam.targetKartIndex_;
			srcKartTrans_ = KartManager.Instance.goKart_[srcKartIndex_].m_kart.transform ;
			dstKartTrans_ = KartManager.Instance.goKart_[targetKartIndex_].m_kart.transform ;

			// Object初期化
			for( int index = 0 ; index < (int)ItemObject.SIZE ; ++index )
			{
				SetEnableItemObject( (ItemObject)index , false ) ;
			}

			transform.position = srcKartTrans_.localPosition ;
			transform.localRotation = srcKartTrans_.localRotation ;

			// Start
			SetEnableItemObject( ItemObject.FLY , true ) ;


			// ロックオンマーク
			if(targetKartIndex_ == KartManager.PLAYER_KART_IDX)
			{
				string prefabName = "Prefabs/missile_warning";
				GameObject prefab = Resources.Load(prefabName) as GameObject;
				GameObject obj = (GameObject)GameObject.Instantiate(prefab);
				if( !obj.animation.isPlaying )
					obj.animation.Play();
			}

			state_ = State.FLY ;
			PlayFx( (int)FxType.FIRE , srcKartIndex_ == KartManager.PLAYER_KART_IDX || targetKartIndex_ == KartManager.PLAYER_KART_IDX );
		}
		else
		{
			// A param of the wrong type sends the rocket straight to DESTROY, so the next Update
			// deactivates it.
			state_ = State.DESTROY ;
		}

	}

	protected override void ObjectSetting()
	{
		string[] nameTable = {
								"fly", "explore"
		};

		// 3D Objectを取得
		foreach (Transform childT in transform) {
			// Check Dictionary
			int index = 0;
			for( index = 0 ; index < (int)ItemObject.SIZE ; ++index )
			{
				if( nameTable[index] == childT.name )
				{
					itemObjects_[index] = childT.gameObject ;
					break ;
				}
			}

			// index reaches SIZE only when no name matched and the loop finished without a break.
			if(index >= (int)ItemObject.SIZE)
			{
				Debug.LogError("Invalid gameobject name in ITEM " + TelvimexUtil.AddSquareBracket(childT.name));
			}

			
		}


		applyItemParam_ = new ApplyItemParam(0) ;
		toPlayer_ = MonoBehaviourMessageFactory.Instance.GetMessage( MonoBehaviourMessageType.APPLY_ITEM ) as MonoBehaviourMessage2Param<GameItem,ApplyItemParam>;
	}

	private void SetEnableItemObject( ItemObject obj , bool isEnable )
	{
		itemObjects_[(int)obj].SetActiveRecursively( isEnable );
		if(isEnable)
		{
			itemObjects_[(int)obj].animation.Play();
		}
	}

	private bool IsEndOfAnimation( ItemObject obj )
	{
		GameObject go = itemObjects_[(int)obj] ;
		// Missing, inactive or animation-less objects count as finished, so EXPLORE still advances
		// to DESTROY.
		if(go == null)	return true ;
		if(!go.active)	return true ;
		if(go.animation == null)	return true ;
		return !go.animation.isPlaying ;
	}

	private void Update()
	{
		tick_ += Time.deltaTime ;

		// 常にカメラの方を向くように
		transform.rotation = CameraManager.Instance.mainCam_.transform.rotation;

		if( state_ == State.FLY )
		{
			if( flyState_ == 0 )
			{
				if(tick_ >= stayingTime_)
				{
					{
						ctrlPtr[0] = transform.position;
						Vector3 v = transform.forward;
						v.y = 0.0f;
						v.Normalize();
						ctrlPtr[1] = ctrlPtr[0] + v * 200.0f;
					}
					{
						Vector3 v = dstKartTrans_.forward;
						v.y = 0.0f;
						v.Normalize();
						ctrlPtr[2] = dstKartTrans_.position + v * 50.0f;
						ctrlPtr[3] = dstKartTrans_.position;
					}
					// Shifting both values makes the fly phase time start near zero and last 2.0 -
					// 0.4 = 1.6 s, keeping any overshoot from this frame.
					tick_ -= stayingTime_;
					lifeTime_ -= stayingTime_;
					flyState_ = 1;
				}
				else
				{
					// t falls from 0.8 to 0 during the rise, so height eases from (1 - 0.4096) * 2
					// ≈ 1.18 up to 2 units.
					float t = Mathf.Clamp( ( stayingTime_ - tick_ ) * 2.0f , 0.0f , 1.0f ) ;
					float height = ( 1.0f - t * t * t * t ) * 2.0f ;
					transform.position = srcKartTrans_.position + new Vector3(0.0f,height,0.0f) ;
				}
			}

			// 移動
			if( flyState_ == 1 )
			{
				// 位置の更新
				float t = tick_ / lifeTime_ ;
				{
					Vector3 v = dstKartTrans_.forward;
					v.y = 0.0f;
					v.Normalize();
					// The last two control points follow the moving target, so the curve bends
					// toward the target's current position.
					ctrlPtr[2] = dstKartTrans_.position + v * 50.0f;
					ctrlPtr[3] = dstKartTrans_.position;
				}
				// Squaring t starts the rocket slowly: halfway through the time it is only a
				// quarter of the way along the curve.
				Vector3 pos = MathHelper.BEZ3(t*t, ctrlPtr[0], ctrlPtr[1], ctrlPtr[2], ctrlPtr[3]);

				// 高さ
				float topHeight = 5.0f;
				// This parabola is zero at tick 0 and at lifeTime_, peaking at topHeight; with a
				// lifetime of 1.6 and a tick of 0.8 it gives 5.
				float height = (-1.0f * 4.0f * topHeight)/(lifeTime_*lifeTime_)*(tick_)*(tick_-lifeTime_);
				transform.position = pos + new Vector3(0.0f,height,0.0f) ;
			}

			if( tick_ >= lifeTime_ )
			{
				// 爆発シーン
				SetEnableItemObject( ItemObject.FLY , false ) ;
				SetEnableItemObject( ItemObject.EXPLORE , true ) ;
				// The explosion is placed on the target, whatever the curve position was.
				transform.position = dstKartTrans_.position ;
				applyItemParam_.senderId_ = srcKartIndex_ ;
				toPlayer_.Initialize(GameItem.ROCKET, applyItemParam_);
				MonoBehaviourExCenter.Instance.SendMessage(0, 24 + targetKartIndex_, toPlayer_);
				state_ = State.EXPLORE ;
				PlayFx( (int)FxType.EXPLORE , true );
			}
		}
		else if( state_ == State.EXPLORE )
		{
			if( IsEndOfAnimation( ItemObject.EXPLORE ) )
			{
				SetEnableItemObject( ItemObject.EXPLORE , false ) ;
				state_ = State.DESTROY ;
			}
		}
		else if( state_ == State.DESTROY )
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
