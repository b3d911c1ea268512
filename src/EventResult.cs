// The medal of a level: the level index (0 bronze, 1 silver, 2 gold) the medal counts use.
public class EventResult
{
	public const int MEDAL_BRONZE = 0;
	public const int MEDAL_SILVER = 1;
	public const int MEDAL_GOLD = 2;
}
