using UnityEngine;

public class FollowEntity : MonoBehaviour
{
	public Vector3 offset;
	//The entity followed, null for none
	public GameEntity entity;

	void Update()
	{
		if (entity == null)
			return;
		//Goes when the entity has gone
		if (entity.gameObject == null)
		{
			Destroy(gameObject);
			return;
		}
		Vector2 position = entity.GetPosition();
		transform.localPosition = new Vector3(position.x + offset.x, position.y + offset.y, transform.localPosition.z);
	}
}
