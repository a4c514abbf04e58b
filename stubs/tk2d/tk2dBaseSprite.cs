// Stands in for 2D Toolkit's tk2dBaseSprite, tk2dSprite, tk2dClippedSprite and tk2dSpriteDefinition: a sprite is only its name.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	string spriteName;

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			tk2dSpriteDefinition definition = new tk2dSpriteDefinition();
			definition.name = spriteName;
			return definition;
		}
	}

	public void SetSprite(string name)
	{
		spriteName = name;
	}

	public void SetSprite(tk2dSpriteCollectionData collection, string name)
	{
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Vector2 clipTopRight = Vector2.one;
}

public class tk2dSpriteDefinition
{
	public string name;
}
