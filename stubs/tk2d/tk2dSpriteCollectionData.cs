// Stands in for 2D Toolkit's tk2dSpriteCollectionData: a blank sprite collection with its name.
public class tk2dSpriteCollectionData : UnityEngine.Object
{
}
