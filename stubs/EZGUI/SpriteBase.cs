// Stand-in for EZ GUI's SpriteBase: a sprite that could play animations; the base of PackedSprite and of the controls.
public class SpriteBase : SpriteRoot
{
}
