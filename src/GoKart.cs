using UnityEngine;

/// <summary>
/// A kart in the race: its scene object (m_kart) with its KartBasicController and Rigidbody, its
/// forward wheel speed m_KartWLVel in metres a second and its heading m_KartAngle in degrees off the
/// track's line (positive to the right), which Drive sets each frame and GoCourse moves it by.
/// </summary>
public abstract class GoKart
{
	public GameObject m_kart;
	public KartBasicController controller_;
	public float m_KartWLVel;
	public float m_KartAngle;
	public bool bSiren;

	protected int kartIndex_;

	public int KartIndex { get { return kartIndex_; } }

	protected GoKart( int kartIndex )
	{
		kartIndex_ = kartIndex;
		m_kart = new GameObject( "kart" + kartIndex );
		controller_ = m_kart.AddComponent<KartBasicController>();
		controller_.SetGoKart( this );
		m_kart.AddComponent<Rigidbody>();
	}

	/// <summary>
	/// The kart's box on the course, on the layer (LayerConst's bit number) the track's triggers check.
	/// </summary>
	protected void SetBody( GameObject body, int layer )
	{
		body.layer = layer;
		body.AddComponent<BoxCollider>().size = new Vector3( 1.5f, 1.0f, 2.0f );
	}

	public abstract void Drive( float deltaTime );

	/// <summary>
	/// Where the kart stands after driving to distance metres (a racer of another client: where it reported).
	/// </summary>
	public virtual float Follow( float distance )
	{
		return distance;
	}

	/// <summary>
	/// Speed in km/h.
	/// </summary>
	public float GetKartRealSpeed()
	{
		return Mathf.Abs( m_KartWLVel ) * 3.6f;
	}

	public bool IsMovingForward()
	{
		return m_KartWLVel >= 0.0f;
	}

	/// <summary>
	/// An item that hit this kart: a rocket stops it.
	/// </summary>
	public virtual void ApplyItem( GameItem item , ApplyItemParam param )
	{
		if( item == GameItem.ROCKET )
			m_KartWLVel = 0.0f;
	}
}
