// Used as indexes into GuideCtrl_cho.goImgGuides.
public enum GUIDE
{
    Null = 0,
    Play,
    Star,
    Move,
    Twin,
}
