/// <summary>
/// Six values with NULL first, so a default DATACONFIG is NULL.
/// </summary>
public enum DATACONFIG
{
    NULL,
    STAR,
    STAGE,
    LEVEL,
    DAY,
    HOUR,
}
