using System;

/// <summary>
/// An int kept XOR-masked in memory, so its plain value is not found by a memory search.
/// </summary>
public class SecureInt
{
    readonly int mask;
    int masked;

    public SecureInt(int mask, int value)
    {
        this.mask = mask;
        Value = value;
    }

    public int Value
    {
        get { return masked ^ mask; }
        set { masked = value ^ mask; }
    }
}

public class SecureIntMgr
{
    public static readonly SecureIntMgr Instance = new SecureIntMgr();

    readonly Random random = new Random();

    public SecureInt CreateSecureInt(int value)
    {
        return new SecureInt(random.Next(), value);
    }
}
