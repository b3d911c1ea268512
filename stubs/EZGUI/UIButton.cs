// Stand-in for EZ GUI's UIButton: a push button; Tap() invokes scriptWithMethodToInvoke's methodToInvoke.
public class UIButton : AutoSpriteControlBase
{
}
