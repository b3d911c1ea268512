// Stand-in for EZ GUI's SpriteBase: a sprite that can play animations; the base of PackedSprite and of the controls; keeps the anim-complete delegate.
public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	protected AnimCompleteDelegate animCompleteDelegate;

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del)
	{
		animCompleteDelegate = del;
	}
}
