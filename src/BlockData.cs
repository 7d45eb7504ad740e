/// <summary>
/// One cell of a board. As an int: type id + rotation * 16 + 64 when it carries a star, so 0 is a
/// blank with no star.
/// </summary>
public struct BlockData
{
	public BlockType type;
	// The star.
	public bool item;
	// Quarter turns clockwise, 0 to 3.
	public int rotation;

	public static BlockData CreateFrom(int value)
	{
		BlockData b;
		b.type = BlockTypes.all[value & 15];
		b.rotation = (value >> 4) & 3;
		b.item = (value & 64) != 0;
		return b;
	}

	public static BlockData CreateFrom(BlockType type)
	{
		BlockData b;
		b.type = type;
		b.rotation = 0;
		b.item = false;
		return b;
	}

	public int ToInt()
	{
		return type.id + rotation * 16 + (item ? 64 : 0);
	}

	public bool IsBlank
	{
		get { return ToInt() == 0; }
	}

	// The sides the path opens to, turned by the rotation (mask as in BlockType).
	public int Sides
	{
		get { return ((type.sides << rotation) | (type.sides >> (4 - rotation))) & 15; }
	}

	// This block turned 90 degrees clockwise; a blank stays as it is.
	public BlockData Rotate()
	{
		BlockData b = this;
		if (!type.IsBlank)
		{
			b.rotation = (rotation + 1) & 3;
		}
		return b;
	}

	public static bool operator ==(BlockData a, BlockData b)
	{
		return a.ToInt() == b.ToInt();
	}

	public static bool operator !=(BlockData a, BlockData b)
	{
		return a.ToInt() != b.ToInt();
	}
}
