using UnityEngine;

/// <summary>
/// The balloon shown when a box is opened in the garage; CanShow tells it which product came out.
/// </summary>
public class breakballon : MonoBehaviour
{
	public int productId = -1;

	public void CanShow(int id)
	{
		productId = id;
	}
}
