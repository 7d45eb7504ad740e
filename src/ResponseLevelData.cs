using JsonIO;

// The level server's answers (and the shipped level files).
[DataSerializable]
public class ResponseLevelInfo
{
	[DataName("id")]
	public string id;
}

[DataSerializable]
public class ResponseLevelData
{
	[DataName("data")]
	public string data;
}
