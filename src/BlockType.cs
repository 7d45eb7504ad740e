/// <summary>
/// A kind of block. sides is the mask of the sides its path opens to when not rotated:
/// 1 up (y+1), 2 right (x+1), 4 down (y-1), 8 left (x-1); one turn clockwise moves each bit on.
/// </summary>
public class BlockType
{
	public readonly int id;
	public readonly string name;
	public readonly int sides;

	public BlockType(int id, string name, int sides)
	{
		this.id = id;
		this.name = name;
		this.sides = sides;
	}

	public bool IsBlank { get { return this == BlockTypes.blank; } }
	public bool IsStart { get { return this == BlockTypes.start; } }
	public bool IsGoal { get { return this == BlockTypes.goal; } }

	public override string ToString()
	{
		return name;
	}
}

public static class BlockTypes
{
	public static readonly BlockType blank = new BlockType(0, "blank", 0);
	public static readonly BlockType start = new BlockType(1, "start", 2);
	public static readonly BlockType goal = new BlockType(2, "goal", 8);
	public static readonly BlockType straight = new BlockType(3, "straight", 2 | 8);
	public static readonly BlockType corner = new BlockType(4, "corner", 1 | 2);
	public static readonly BlockType branch = new BlockType(5, "branch", 2 | 4 | 8);

	// Indexed by id.
	public static readonly BlockType[] all = { blank, start, goal, straight, corner, branch };
}
