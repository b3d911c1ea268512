// Stand-in for EZ GUI's PackedSprite: a sprite cut from an atlas (the SpriteRoot members only).
public class PackedSprite : SpriteBase
{
}
