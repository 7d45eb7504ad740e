/// <summary>
/// Which reward popup a CubeInfo asks for; NULL means none is due.
/// </summary>
public enum CUBEPOPUP
{
    NULL,
    SHARE,
    STAR,
    CUBE_NUM,
    CONDITION,
    EVENT_NOTICE,
}
