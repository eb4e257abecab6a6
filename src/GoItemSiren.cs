/*
 * Shows a siren effect that stays on its owner's kart. Initialize sets the kart's bSiren flag,
 * caches the kart body transform and starts the play object. FixedUpdate copies the body pose
 * every physics step. Update counts down four seconds, or stops early when the kart reaches the
 * goal, then plays the end object. After the end animation it clears bSiren and deactivates.
 * ItemSirenParam carries the owner index as one byte.
 */
using UnityEngine;
using System.IO;

//-----------------------------
// enemy info in item message
//-----------------------------
public class ItemSirenParam : ItemParam
{
	public int srcKartIndex_ ;									// 設置した人

	public ItemSirenParam()
	{
	}

	public ItemSirenParam( int src)
	{
		srcKartIndex_ = src;
	}

	public override string ToString()
	{
		return( srcKartIndex_.ToString() );
	}

	public override void WriteTo(System.IO.BinaryWriter writer)
	{
		// Indices are sent as one byte, so only 0 to 255 survive the round trip, and ReadFrom must
		// read the same fields in the same order.
		writer.Write((byte)srcKartIndex_);
	}

	public override void ReadFrom(System.IO.BinaryReader reader)
	{
		srcKartIndex_ = reader.ReadByte();
	}
}

public class GoItemSiren : ItemBasicController
{
	public const int SIREN_BOOST_TIME = 4000 ;
	public const float SIREN_EFFECT_DURATION = 4.0f ;

	enum State
	{
		PLAY ,									// 再生中
		END ,
		DESTROY ,
	}

	enum FxType
	{
		SIRENSELF ,
		TRAPPED ,
	}

	private enum ItemObject
	{
		PLAY,									// 再生中
		END ,
		SIZE ,
	}

	/// <summary>
	/// Reset in every Initialize so each run lasts four seconds again.
	/// </summary>
	private float duration_ = 4.0f;

	int srcKartIndex_;									// 発光した人
	State state_;

	// 飛行位置
	Vector3 targetPosition_;
	Quaternion targetRotation_;

	Transform kartBodyTransform_;

	ApplyItemParam applyItemParam_;
	private MonoBehaviourMessage2Param<GameItem,ApplyItemParam> toPlayer_;


	// Obj
	private GameObject[] itemObjects_ = new GameObject[(int)ItemObject.SIZE];

	int targetPlane_ = -1;

	// object
	public override void Initialize( ItemParam param )
	{		
		ItemSirenParam sirenparam = param as ItemSirenParam;

		duration_ = 4.0f;
		if( sirenparam != null )
		{
			base.Initialize( param );

			srcKartIndex_ = sirenparam.srcKartIndex_;

			// カートにサイレンが再生中であることを知らせる。
			KartManager.Instance.goKart_[srcKartIndex_].bSiren = true ;

			// バグ修正前の値を残しておく。修正前はこれが有効値だったので。
			GoKart goKart = KartManager.Instance.goKart_[srcKartIndex_];
			kartBodyTransform_ = goKart.controller_.KartBodyTransform;

			// Object初期化
			for( int index = 0 ; index < (int)ItemObject.SIZE ; ++index )
			{
				SetEnableItemObject( (ItemObject)index , false ) ;

			}

			// The pose is set here as well as in FixedUpdate so the first frame is not drawn at a
			// stale position.
			transform.position = kartBodyTransform_.position ;
			transform.localRotation = kartBodyTransform_.rotation ;

			// Start
			SetEnableItemObject( ItemObject.PLAY , true ) ;

			state_ = State.PLAY ;
			PlayFx( (int)FxType.SIRENSELF , true );
		}
		else
		{
			state_ = State.DESTROY ;
		}
	
	}

	protected override void ObjectSetting()
	{
		string[] nameTable = {
								"siren_play3", "siren_end"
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

	private void FixedUpdate()
	{
		// In DESTROY the pose is no longer followed.
		if( state_ != State.DESTROY )
		{
			transform.position = kartBodyTransform_.position ;
			transform.localRotation = kartBodyTransform_.rotation ;
		}
	}

	private void Update()
	{
		switch( state_ )
		{
			case State.PLAY:
			duration_ -= Time.deltaTime;
			// Reaching the goal ends the siren early, even with time left.
			if( duration_ <= 0.0f || KartManager.Instance.goCourse_.IsKartGoalIn(srcKartIndex_) )
			{
				SetEnableItemObject( ItemObject.PLAY , false ) ;
				SetEnableItemObject( ItemObject.END , true ) ;
				state_ = State.END ;
			}
			break;
			
		case State.END:
			// Slot 1 is ItemObject.END; the state waits until its animation stops.
			if( !itemObjects_[1].animation.isPlaying )
			{
				SetEnableItemObject( ItemObject.END , false );
				state_ = State.DESTROY;
			}
			break;
		case State.DESTROY:
			// Clears the flag that Initialize set before deactivating the item.
			KartManager.Instance.goKart_[srcKartIndex_].bSiren = false ;
			gameObject.SetActiveRecursively(false);
			break;
		}
	}
}
