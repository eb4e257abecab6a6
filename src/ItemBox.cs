using UnityEngine;

/// <summary>
/// An item box on the course, there in an item race only. The player's kart that passes it with an
/// empty slot gets an item: a rocket while a kart is ahead of it, else a siren.
/// </summary>
public class ItemBox : MonoBehaviour
{
	void Start()
	{
		gameObject.SetActive( KartManager.Instance.parameter_.gameMode_ == GameMode.ITEM_MODE );
	}

	void OnTriggerEnter( Collider collider )
	{
		RigidbodyFPSWalker path = collider.gameObject.GetComponent(typeof(RigidbodyFPSWalker)) as RigidbodyFPSWalker;
		if( path != null && path.goPlayKart_.item_ == GameItem.NONE )
			path.goPlayKart_.item_ = KartManager.Instance.goCourse_.GetRank( path.goPlayKart_.KartIndex ) > 0 ? GameItem.ROCKET : GameItem.SIREN;
	}
}
